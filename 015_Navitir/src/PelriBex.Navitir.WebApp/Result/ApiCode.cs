using System.ComponentModel;
using PelriBex.Navitir.WebApp.Utils;

namespace PelriBex.Navitir.WebApp.Result
{
    /// <summary>
    /// Api返回编码
    /// </summary>
    public class ApiCode
    {
        // Login
        /// <summary>
        /// 请求信息为空
        /// </summary>
        [Description("ResRequestInfoIsNull")]
        public const int Login_Request_Null = 1000;

        /// <summary>
        /// 登录用户名为空
        /// </summary>
        [Description("ResUserNullTip")]
        public const int Login_UserName_Null = 1001;

        /// <summary>
        /// 用户名不存在
        /// </summary>
        [Description("ResUserNameNoFound")]
        public const int Login_UserName_NotExist = 1002;

        /// <summary>
        /// 密码错误
        /// </summary>
        [Description("ResPswError")]
        public const int Login_Password_Error = 1003;

        /// <summary>
        /// Token过期
        /// </summary>
        [Description("ResTokenExpire")]
        public const int Login_Token_Expire = 1004;

        /// <summary>
        /// Token非法
        /// </summary>
        [Description("ResTokenInvalid")]
        public const int Login_Token_Invalid = 1005;

        /// <summary>
        /// 退出登录
        /// </summary>
        [Description("ResTokenLoginout")]
        public const int Login_Token_Logout = 1006;

        // Ledger
        /// <summary>
        /// 台账存在
        /// </summary>
        [Description("ResLedgerFound")]
        public const int Ledger_Site_Exist = 2000;

        /// <summary>
        /// 台账不存在
        /// </summary>
        [Description("ResLedgerNoFound")]
        public const int Ledger_Site_NotExist = 2001;

        /// <summary>
        /// 区域存在
        /// </summary>
        [Description("ResAreaFound")]
        public const int Ledger_Location_Exist = 2002;

        /// <summary>
        /// 区域不存在
        /// </summary>
        [Description("ResAreaNoFound")]
        public const int Ledger_Location_NotExist = 2003;

        /// <summary>
        /// 设备存在
        /// </summary>
        [Description("ResDeviceFound")]
        public const int Ledger_Device_Exist = 2004;

        /// <summary>
        /// 设备不存在
        /// </summary>
        [Description("ResDeviceNoFound")]
        public const int Ledger_Device_NotExist = 2005;

        /// <summary>
        /// 检测点存在
        /// </summary>
        [Description("ResInspectPointExist")]
        public const int Ledger_InspectPoint_Exist = 2006;

        /// <summary>
        /// 检测点不存在
        /// </summary>
        [Description("ResInspectPointNotExist")]
        public const int Ledger_InspectPoint_NotExist = 2007;

        /// <summary>
        /// 台账至少有一个区域
        /// </summary>
        [Description("ResAtLeaseOneArea")]
        public const int Ledger_Site_HaveOneLocation = 2008;

        /// <summary>
        /// 台账至少有一个检测点
        /// </summary>
        [Description("ResLedgerAtLeaseOneInspectPoint")]
        public const int Ledger_Site_HaveOneInspectPoint = 2009;

        /// <summary>
        /// 设备至少有一个检测点
        /// </summary>
        [Description("ResDeviceAtLeaseOneInspectPoint")]
        public const int Ledger_Device_HaveOneInspectPoint = 2010;

        /// <summary>
        /// 区域至少有一个设备
        /// </summary>
        [Description("ResAreaAtLeaseOneDevice")]
        public const int Ledger_Location_HaveOneDevice = 2011;

        /// <summary>
        /// 区域信息不能为空
        /// </summary>
        [Description("ResAreaInfoCantNull")]
        public const int Ledger_Location_NotCanNull = 2012;

        /// <summary>
        /// 设备信息不能为空
        /// </summary>
        [Description("ResDeviceInfoCantNull")]
        public const int Ledger_Device_NotCanNull = 2013;

        /// <summary>
        /// 检测点信息不能为空
        /// </summary>
        [Description("ResInspectPointInfoCantNull")]
        public const int Ledger_InspectPoint_NotCanNull = 2014;

        /// <summary>
        /// 模板图像格式错误
        /// </summary>
        [Description("ResImageFormatError")]
        public const int Ledger_TemplateImage_Error = 2015;

        /// <summary>
        /// 模板至少有一个检测区域
        /// </summary>
        [Description("ResTemplateAtLeastOneTarget")]
        public const int Ledger_Template_HaveOneTarget = 2016;

        /// <summary>
        /// 上传缓存文件不存在
        /// </summary>
        [Description("ResNoFoundUploadFile")]
        public const int Ledger_Template_CacheFile_NotExist = 2017;

        /// <summary>
        /// 模板信息不存在
        /// </summary>
        [Description("ResTemplateInfoNoFound")]
        public const int Ledger_Template_NotExist = 2018;

        //Query
        /// <summary>
        /// 日期格式不正确
        /// </summary>
        [Description("ResDateFormatError")]
        public const int DateFormat_Error = 2019;

        /// <summary>
        /// 任务数据不存在
        /// </summary>
        [Description("ResTaskDataNoFound")]
        public const int Task_Item_NotFind = 2020;

        /// <summary>
        /// 详情数据不存在
        /// </summary>
        [Description("ResDetailDataNoFound")]
        public const int Task_Attachment_NotFind = 2021;

        /// <summary>
        /// 保存成功
        /// </summary>
        [Description("ResSaveSuccess")]
        public const int Save_Success = 9000;

        /// <summary>
        /// 保存失败
        /// </summary>
        [Description("ResSaveError")]
        public const int Save_Fail = 9001;

        /// <summary>
        /// 添加成功
        /// </summary>
        [Description("ResAddSuccess")]
        public const int Add_Success = 9002;

        /// <summary>
        /// 添加失败
        /// </summary>
        [Description("ResAddError")]
        public const int Add_Fail = 9003;

        /// <summary>
        /// 修改成功
        /// </summary>
        [Description("ResEditSuccess")]
        public const int Update_Success = 9004;

        /// <summary>
        /// 修改失败
        /// </summary>
        [Description("ReEditError")]
        public const int Update_Fail = 9005;

        /// <summary>
        /// 删除成功
        /// </summary>
        [Description("ResDeleteSucess")]
        public const int Delete_Success = 9006;

        /// <summary>
        /// 删除失败
        /// </summary>
        [Description("ResDeleteFailed")]
        public const int Delete_Fail = 9007;

        /// <summary>
        /// 上传成功
        /// </summary>
        [Description("ResUploadSuccess")]
        public const int Upload_Success = 9008;

        /// <summary>
        /// 上传失败
        /// </summary>
        [Description("ResUploadError")]
        public const int Upload_Fail = 9009;

        /// <summary>
        /// 没有找到指定数据
        /// </summary>
        [Description("ResNoFoundData")]
        public const int Query_NotFind = 9010;

        // Request
        /// <summary>
        /// 请求参数错误
        /// </summary>
        [Description("ResRequestParError")]
        public const int Request_Parm_Error = 9998;
    }
}
