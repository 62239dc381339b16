/*
 * Describes one measurement target on a point: ID, name, deleted flag, an emissivity value with
 * its enable flag, threshold rules and an area rectangle; ToString returns the name for display in
 * lists.
 */
using System.Drawing;

namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class PointTargetVO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
        public bool EmissivityEnable { get; set; }
        public float EmissivityValue { get; set; }
        public PointTargetRuleVO TargetRule { get; set; }
        public Rectangle AreaSize { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
