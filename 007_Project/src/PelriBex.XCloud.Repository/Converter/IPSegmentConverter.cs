/*
 * Maps IP segments between the domain IPSegment object and the IPSegmentModel database row,
 * copying the ID and the begin and end addresses in both directions.
 */
using PelriBex.XCloud.Repository.DataBase.Model;
using System;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace PelriBex.XCloud.Repository.Converter
{
    /// <summary>
    /// IP段转换类
    /// </summary>
    public static class IPSegmentConverter
    {
        /// <summary>
        /// 转换为IP段数据
        /// </summary>
        /// <param name="ipSegment">IP段</param>
        /// <returns></returns>
        public static IPSegmentModel ToIPSegmentModel(IPSegment ipSegment)
        {
            // CreateDate is not taken from the input but stamped with the local time of the
            // conversion, as "yyyy-MM-dd HH:mm:ss" text, so each call gives a fresh value.
            return new IPSegmentModel()
            {
                ID = ipSegment.ID,
                IPBegin = ipSegment.IPBegin,
                IPEnd = ipSegment.IPEnd,
                CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
        }

        /// <summary>
        /// 转换为IP段对象
        /// </summary>
        /// <param name="ipSegment">IP段</param>
        /// <returns></returns>
        public static IPSegment ToIPSegment(IPSegmentModel ipSegment)
        {
            // CreateDate is not carried back; only the ID and the two bounds are copied.
            return new IPSegment
            {
                ID = ipSegment.ID,
                IPBegin = ipSegment.IPBegin,
                IPEnd = ipSegment.IPEnd,
            };
        }
    }
}
