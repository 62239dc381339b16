/*
 * Row of PM_IPSegment keyed by a string ID; IPBegin, IPEnd and CreateDate are all stored as text.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    /// <summary>
    /// IP段
    /// </summary>
    public class IPSegmentModel : BaseModel
    {

        public String ID { get; set; }

        public String IPBegin { get; set; }

        public String IPEnd { get; set; }

        public String CreateDate { get; set; }

        public String Remark { get; set; }
    }
}
