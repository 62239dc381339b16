/*
 * Holds the inputs for building a template: the source image, the targets marked on it, and the
 * path of the orb file to write.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.ObjMatcher.Model
{
    public class ModeingData
    {
        public Image ModeingImage;
        public List<TargetModel> TargetList;
        public string OrbPath;

        public ModeingData(Image modeingImage, List<TargetModel> targetList, string orbPath)
        {
            ModeingImage = modeingImage;
            TargetList = targetList;
            OrbPath = orbPath;
        }
    }
}
