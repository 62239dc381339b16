/*
 * Converts managed target models into TargetInfo values for the native SDK layer. It copies the
 * ID, name and area, and rebuilds each System.Drawing point as a PointInfo with the same X and Y.
 */
using System.Collections.Generic;
using PelriBex.Navitir.ObjMatcher.Model;
using PelriBex.Navitir.ObjMatcher.Native.Model;

namespace PelriBex.Navitir.ObjMatcher.Native.Converter
{
    internal class TargetConverter
    {
        internal static TargetInfo ToTarget(TargetModel targetModel)
        {
            var info = new TargetInfo();
            info.TargetID = targetModel.ID;
            info.TargetName = targetModel.Name;
            info.Area = targetModel.Area;
            info.Points = new PointInfo[targetModel.Points.Count];
            for (int i = 0; i < targetModel.Points.Count; i++)
            {
                info.Points[i] = new PointInfo {X = targetModel.Points[i].X, Y = targetModel.Points[i].Y};
            }
            return info;
        }

        internal static List<TargetInfo> ToTarget(List<TargetModel> targetModel)
        {
            var list = new List<TargetInfo>();
            // Keeps the input order, so the native target array lines up with the caller's list;
            // an empty list yields an empty result.
            foreach (TargetModel model in targetModel)
            {
                list.Add(ToTarget(model));
            }
            return list;
        }
    }
}
