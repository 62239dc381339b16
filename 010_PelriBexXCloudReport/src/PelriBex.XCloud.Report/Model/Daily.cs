namespace PelriBex.XCloud.Report.Model
{
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;
    using System;

    /// <summary>
    /// 点巡检数据
    /// </summary>
    public class Daily
    {
        /// <summary>
        /// Targets, AtDatas and PointInfo start as empty instances, so callers can add to the lists
        /// or read PointInfo at once. Site is not set here and stays null until it is assigned.
        /// </summary>
        public Daily()
        {
            Targets = new List<Target>();
            AtDatas = new List<Attachment>();
            // Per their summaries, PointInfo serves point-inspection reports and Site serves task
            // reports. Only PointInfo gets a default.
            PointInfo = new TestPoint();
        }

        /// <summary>
        /// 记录编号，自增ID
        /// </summary>
        [BookMark("Index")]
        public int Index { get; set; }
        /// <summary>
        /// 记录在服务端保存的ID 
        /// </summary>
        [BookMark("ID")]
        public string ID { get; set; }
        /// <summary>
        /// 当前天气
        /// </summary>
        [BookMark("Weather")]
        public string Weather { get; set; }
        /// <summary>
        /// 当前风速
        /// </summary>
        [BookMark("WindSpeed")]
        public float WindSpeed { get; set; }
        /// <summary>
        /// 当前温度
        /// </summary>
        [BookMark("Temperature")]
        public float Temperature { get; set; }
        /// <summary>
        /// 当前湿度
        /// </summary>
        [BookMark("Humidity")]
        public float Humidity { get; set; }
        /// <summary>
        /// 拍摄距离
        /// </summary>
        [BookMark("Distance")]
        public float Distance { get; set; }
        /// <summary>
        /// 当前记录对应的红外图文件名
        /// </summary>
        [BookMark("IRFileName")]
        public String IRFileName { get; set; }
        /// <summary>
        /// 当前记录对应的红外温度数据文件名
        /// </summary>
        [BookMark("DCFileName")]
        public String DCFileName { get; set; }
        /// <summary>
        /// 当前记录对应的红外图文件相对路径
        /// </summary>
        [BookMark("IRFilePath")]
        public String IRFilePath { get; set; }
        /// <summary>
        /// 当前记录对应的红外温度数据相对路径
        /// </summary>
        [BookMark("DCFilePath")]
        public String DCFilePath { get; set; }
        /// <summary>
        /// 当前记录对应的红外图拍摄日期
        /// </summary>
        [BookMark("ShootDate")]
        public string ShootDate { get; set; }
        /// <summary>
        /// 当前记录对应的红外图拍摄日期
        /// </summary>
        [BookMark("ShootDate2")]
        public string ShootDate2 { get; set; }
        /// <summary>
        /// 当前记录对应的红外图拍摄日期
        /// </summary>
        [BookMark("ShootDate3")]
        public string ShootDate3 { get; set; }
        /// <summary>
        /// 当前点测温记录的工程问题类型
        /// </summary>
        [BookMark("SystemDefect")]
        public string SystemDefectTypeText { get; set; }
        /// <summary>
        /// Typed form of the system defect kind. It has no bookmark key, so only
        /// SystemDefectTypeText is tagged. The two are set independently, so a caller must fill
        /// both.
        /// </summary>
        public DefectType SystemDefectType { get; set; }
        /// <summary>
        /// 当前点测温记录的工程问题类型
        /// </summary>
        [BookMark("UserDefect")]
        public string UserDefectTypeText { get; set; }
        /// <summary>
        /// Typed form of the user defect kind. Like SystemDefectType, it is untagged and is not
        /// derived from UserDefectTypeText.
        /// </summary>
        public DefectType UserDefectType { get; set; }
        /// <summary>
        /// 当前记录的工程问题描述
        /// </summary>
        [BookMark("UserDefectText")]
        public string UserDefectText { get; set; }
        /// <summary>
        /// 当前范围描述（当前的范围描述，由具体的缺陷组合而成）
        /// </summary>
        [BookMark("DefectText")]
        public string DefectText { get; set; }
        /// <summary>
        /// 当前点的发射率
        /// </summary>
        [BookMark("Emissivity")]
        public float Emissivity { get; set; }
        /// <summary>
        /// 当前记录的创建人的用户名
        /// </summary>
        [BookMark("UserName")]
        public string UserName { get; set; }
        /// <summary>
        /// 当前点记录的最大温度（记录中第一个测温点的最大值）
        /// </summary>
        [BookMark("TargetMaxT")]
        public float TargetMaxT { get; set; }
        /// <summary>
        /// 测温目标列表
        /// </summary>
        [BookMark("Targets")]
        public List<Target> Targets { get; set; }
        /// <summary>
        /// 附件信息
        /// </summary>
        [BookMark("AtDatas")]
        public List<Attachment> AtDatas { get; set; }
        /// <summary>
        /// 点巡检需要的当前测温点的信息
        /// </summary>
        [BookMark("PointInfo")]
        public TestPoint PointInfo { get; set; }
        /// <summary>
        /// 任务报表需要的测温点信息
        /// </summary>
        [BookMark("PointInfo")]
        public Site Site { get; set; }
        /// <summary>
        /// 红外文件完整路径
        /// </summary>
        public string IRStoragePath { get; set; }
        /// <summary>
        /// 温度数据文件完整路径
        /// </summary>
        public string DCStoragePath { get; set; }

    }
}
