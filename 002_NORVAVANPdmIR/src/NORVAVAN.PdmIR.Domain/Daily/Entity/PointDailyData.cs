/*
 * Groups one inspection point's daily inspection records and answers per-severity counts and
 * time-filtered queries over them. Every count method classifies a record by its DefectResult, so
 * a user verdict, when one is set, wins over the system verdict.
 */
using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Daily.Entity {
    /// <summary>
    /// 巡检点日常巡检数据实体
    /// </summary>
    public class PointDailyData {
        /// <summary>
        /// 巡检点编码
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// 日常巡检数据列表
        /// </summary>
        public List<DailyInspectData> InspectDataList { get; private set; }
        
        /// <summary>
        /// 得到危急缺陷数量
        /// </summary>
        /// <returns></returns>
        public int GetEmergencyCount() {
            // Each count walks the whole list once; FindAll builds a new list only so its Count
            // can be read, and an empty list gives 0.
            return InspectDataList.FindAll(item => item.DefectResult == DefectType.Emergency).Count;
        }
        /// <summary>
        /// 得到观察缺陷数量
        /// </summary>
        /// <returns></returns>
        public int GetAttentionCount() {
            return InspectDataList.FindAll(item => item.DefectResult == DefectType.Attention).Count;
        }
        /// <summary>
        /// 得到紧急缺陷数量
        /// </summary>
        /// <returns></returns>
        public int GetCriticalCount() {
            return InspectDataList.FindAll(item => item.DefectResult == DefectType.Critical).Count;
        }
        /// <summary>
        /// 得到一般缺陷数量
        /// </summary>
        /// <returns></returns>
        public int GetGeneralCount() {
            return InspectDataList.FindAll(item => item.DefectResult == DefectType.General).Count;
        }
        /// <summary>
        /// 得到正常数量
        /// </summary>
        /// <returns></returns>
        public int GetOKCount() {
            return InspectDataList.FindAll(item => item.DefectResult == DefectType.OK).Count;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PointDailyData() {
            // The list is created here and its setter is private, so an instance built by this
            // constructor never holds a null list; AddDailyItemData appends to it.
            InspectDataList = new List<DailyInspectData>();
        }

        /// <summary>
        /// 添加日常项数据
        /// </summary>
        /// <param name="dailyItemData"></param>
        public void AddDailyItemData(DailyInspectData dailyItemData) {
            this.InspectDataList.Add(dailyItemData);
        }

        /// <summary>
        /// 查询日常项数据
        /// </summary>
        /// <returns></returns>
        public List<DailyInspectData> QueryDailyItem(QueryTime queryTime) {
            // A null queryTime returns the stored list itself, not a copy, so any change the
            // caller makes to it changes this object. A non-null queryTime goes through FindAll,
            // which returns a new list of the records whose ShotDateTime passes queryTime.InRange.
            if (queryTime == null)
                return InspectDataList;
            return InspectDataList.FindAll(p => queryTime.InRange(p.ShotDateTime));
        }
    }
}
