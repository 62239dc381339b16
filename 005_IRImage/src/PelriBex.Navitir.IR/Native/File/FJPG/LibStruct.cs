using System;

namespace PelriBex.Navitir.IR.Native.File.FJPG
{
    /// <summary>
    /// 相机信息结构体
    /// </summary>
    public struct LibCameraInfo
    {
        /// <summary>
        /// 型号
        /// </summary>
        public IntPtr ModelPtr;
        /// <summary>
        /// 序列号
        /// </summary>
        public IntPtr SeriesNoPtr;
        /// <summary>
        /// 品牌
        /// </summary>
        public IntPtr BrandPtr;
        /// <summary>
        /// 生产厂家
        /// </summary>
        public IntPtr ProductorPtr;
        /// <summary>
        /// Logo
        /// </summary>
        public LibbyteInfo Logo;
    }

    /// <summary>
    /// 镜头信息结构体
    /// </summary>
    public struct LibLensInfo
    {
        /// <summary>
        /// 镜头名称
        /// </summary>
        public IntPtr LensNamePtr;
        /// <summary>
        /// 焦距
        /// </summary>
        public float Focus;
        /// <summary>
        /// 视角
        /// </summary>
        public float Degree;
        /// <summary>
        /// 最近测试距离
        /// </summary>
        public float RangeMin;
        /// <summary>
        /// 最远测试距离
        /// </summary>
        public float RangeMax;
    }

    /// <summary>
    /// 视图结构体
    /// </summary>
    public struct LibViewInfo
    {
        /// <summary>
        /// 视图的缩放倍数
        /// </summary>
        public float Zoom;
        /// <summary>
        /// 视图类型
        /// </summary>
        public ViewType Type;

        /// <summary>
        /// 红外视图数据结构体
        /// </summary>
        public IRViewInfo IRViewInfo;
        /// <summary>
        /// 可见光视图数据，byte[]，ONVIF里定义的jpeg图像数据
        /// </summary>
        public LibbyteInfo DCImagePtr;
    }

    /// <summary>
    /// 温度工具结构体
    /// </summary>
    public struct LibMarkerInfo
    {
        /// <summary>
        /// 测温工具类型
        /// </summary>
        public MarkerType Type;
        /// <summary>
        /// 工具名称
        /// </summary>
        public System.IntPtr NamePtr;
        /// <summary>
        /// 工具发射率
        /// </summary>
        public float Emissivity;
        /// <summary>
        /// 工具的锚点个数
        /// </summary>
        public Int32 PointsCount;
        /// <summary>
        ///  工具的锚点列表，指向，内部为 PointInfo Array的地址
        /// </summary>
        public IntPtr PointInfoListPtr;
    }

    /// <summary>
    /// 色盘参数结构体
    /// </summary>
    public struct LibPaletteInfo
    {
        /// <summary>
        /// 色盘名称
        /// </summary>
        public IntPtr PalNamePtr;
        /// <summary>
        /// 是否颠倒显示，1-颠倒 0-不颠倒
        /// </summary>
        public byte IsInvert;
    }

    /// <summary>
    /// 定标数据结构体
    /// </summary>
    public struct LibLUTInfo
    { 
        /// <summary>
        /// 查找表AD
        /// </summary>
        public IntPtr ADArrayPtr;
        /// <summary>
        /// 查找表温度
        /// </summary>
        public IntPtr TempArrayPtr;
        /// <summary>
        /// 数组长度
        /// </summary>
        public int Length;
    }

    /// <summary>
    /// 基准参数
    /// </summary>
    public struct LibBasetempInfo
    {
        /// <summary>
        /// 基准温度类型
        /// </summary>
        public BasetempType Type;
        /// <summary>
        /// 当TYPE为NULL_BASE或者Temp，该字段为空；
        /// 当TYPE为TARGET，该字段对应于温度工具名称。
        /// </summary>
        public IntPtr TargetNamePtr;
        /// <summary>
        /// 当TYPE为TARGET，该字段对应于基准温度取值模式
        /// </summary>
        public BaseTempTargetType ValueType;
        /// <summary>
        /// ：当TYPE为NULL_BASE或者Temp，该字段为设定值
        /// </summary>
        public float Basetemp;
    }
}
