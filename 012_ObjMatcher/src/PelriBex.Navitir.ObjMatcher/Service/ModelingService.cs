/*
 * Builds a template file from modeling data by converting its targets and passing the image,
 * targets and orb path to ObjMacherSDK.
 */
using PelriBex.Navitir.ObjMatcher.Model;
using PelriBex.Navitir.ObjMatcher.Native;
using PelriBex.Navitir.ObjMatcher.Native.Converter;

namespace PelriBex.Navitir.ObjMatcher.Service
{
    public class ModelingService
    {
        public void Modeling(ModeingData data)
        {
            ObjMacherSDK.BuildTemplate(data.ModeingImage, TargetConverter.ToTarget(data.TargetList), data.OrbPath);
        }
    }

}
