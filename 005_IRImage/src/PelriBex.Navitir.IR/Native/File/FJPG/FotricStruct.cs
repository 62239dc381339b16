using System;

namespace PelriBex.Navitir.IR.Native.File.FJPG
{
    /// <summary>
    /// 相机信息
    /// </summary>
    public struct CameraInfo
    {
        /// <summary>
        /// 型号
        /// </summary>
        public string Model;

        /// <summary>
        /// 序列号
        /// </summary>
        public string SeriesNo;

        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand;

        /// <summary>
        /// 生产厂家
        /// </summary>
        public string Productor;

        /// <summary>
        /// Logo，userdata, *.bmp 形式（即一段带有文件头的bmp二进制流） 
        /// </summary>
        public byte[] Logo;
    }

    /// <summary>
    /// 镜头信息
    /// </summary>
    public struct LensInfo
    {
        /// <summary>
        /// 镜头名称
        /// </summary>
        public string LensName;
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
    /// These values reach native code through LibViewInfo.Type, so the int base and the numbers
    /// must stay as they are. Model.ViewType shares 1 to 3 with this enum, but it also has Fusion =
    /// 4, which has no member here. A plain cast of Fusion therefore gives an unnamed value, so
    /// convert by member rather than by number.
    /// </summary>
    public enum ViewType : int
    {
        /// <summary>
        /// 红外视图
        /// </summary>
        IR = 1,
        /// <summary>
        /// 画中画视图
        /// </summary>
        PINTP = 2,
        /// <summary>
        /// 融合视图
        /// </summary>
        msx = 3,
    }

    /// <summary>
    /// 红外视图数据
    /// </summary>
    public struct IRViewInfo
    {
        /// <summary>
        /// 数据：图片数据，自绘融合的效果和相机内置融合的显示数据是一致的。
        /// 透明度，取值范围为0~100，0为完全透明，100为不透明
        /// </summary>
        public byte Alpha;
        /// <summary>
        /// 数据：坐标X值，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float X;
        /// <summary>
        /// 数据：坐标Y值，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float Y;
        /// <summary>
        /// 数据：宽度，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float Width;
        /// <summary>
        /// 数据：高度，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float Height;
    }

    /// <summary>
    /// 视图
    /// </summary>
    public struct ViewInfo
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
        /// 红外视图数据
        /// </summary>
        public IRViewInfo IRViewInfo;
        /// <summary>
        /// 可见光视图数据，byte[]，ONVIF里定义的jpeg图像数据    
        /// </summary>
        public byte[] DCImage;
    }

    /// <summary>
    /// 音频类型
    /// </summary>
    public enum VoiceType : int
    {
        /// <summary>
        /// wav音频；
        /// </summary>
        WAV = 1,
        /// <summary>
        /// MP3音频
        /// </summary>
        MP3 = 2,
    }

    /// <summary>
    /// 红外参数设置
    /// </summary>
    public struct IRParamInfo
    {
        /// <summary>
        /// 反射温度:单位℃
        /// </summary>
        public float RefTemp;
        /// <summary>
        /// 环境温度：单位℃
        /// </summary>
        public float AtmTemp;
        /// <summary>
        /// 环境距离:单位m
        /// </summary>
        public float Distance;
        /// <summary>
        /// 环境湿度:单位%
        /// </summary>
        public float RelHumidity;
        /// <summary>
        /// 热源发射率:无单位
        /// </summary>
        public float Emissivity;
        /// <summary>
        /// 外置镜头温度:单位℃
        /// </summary>
        public float ExtOptTemp;
        /// <summary>
        /// 外置镜头透射率:单位%
        /// </summary>
        public float ExtOptTsm;
    }

    /// <summary>
    /// 测温超限报警模式
    /// </summary>
    public enum ColorAlarmType : int
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 低温报警
        /// </summary>
        Low = 1,
        /// <summary>
        /// 高温报警
        /// </summary>
        Hight = 2,
        /// <summary>
        /// 区间模式
        /// </summary>
        Between = 3,
        /// <summary>
        /// 混合模式
        /// </summary>
        Blend = 4,
    }

    /// <summary>
    /// 色盘温度范围报警模式
    /// </summary>
    public struct ColorAlarmInfo
    {
        /// <summary>
        /// 报警模式
        /// </summary>
        public ColorAlarmType Type;

        /// <summary>
        /// 最高温度报警值:单位℃
        /// Type不是“between”模式，那么AlarmMax无意义；
        /// Type为“low”模式，无论AlarmMax为多少，均取为0；报警基准温度为AlarmMin
        /// Type为“hight” 模式，无论AlarmMax为多少，均取为0xFFFF，报警基准温度为AlarmMin
        /// Type为“between” 模式，则需要取到AlarmMax
        /// </summary>
        public float AlarmMax;
        /// <summary>
        /// 最低温度报警值：单位℃
        /// </summary>
        public float AlarmMin;
    }

    /// <summary>
    /// 画笔颜色范围报警模式
    /// </summary>
    public enum ScaleType : int
    {
        /// <summary>
        /// 固定范围
        /// </summary>
        Fix = 1,
        /// <summary>
        /// 自动范围
        /// </summary>
        Auto = 2,
    }

    /// <summary>
    /// 画笔颜色范围报警模式
    /// </summary>
    public struct ScaleModeInfo
    {
        /// <summary>
        /// 色标类型
        /// </summary>
        public ScaleType Type;
        /// <summary>
        /// 最高温度SCALE：单位℃
        /// </summary>
        public float ScaleMax;
        /// <summary>
        /// 最低温度SCALE：单位℃
        /// </summary>
        public float ScaleMin;
    }

    /// <summary>
    /// 温度分析工具类型
    /// </summary>
    public enum MarkerType : int
    {
        /// <summary>
        /// 点温
        /// </summary>
        Spot = 1,
        /// <summary>
        /// 线段
        /// </summary>
        Line = 2,
        /// <summary>
        /// 矩形
        /// </summary>
        Rect = 3,
        /// <summary>
        /// 椭圆
        /// </summary>
        Ellipse = 4,
        /// <summary>
        /// 多边形
        /// </summary>
        Polygon = 5,
        /// <summary>
        /// 折线
        /// </summary>
        Polyline = 6,
    }

    /// <summary>
    /// 锚点
    /// </summary>
    public struct PointInfo
    {
        /// <summary>
        /// 数据：坐标X值，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float X;
        /// <summary>
        /// 数据：坐标Y值，取值范围为0~1，原点在画布左上角。
        /// </summary>
        public float Y;
    }

    /// <summary>
    /// 温度工具
    /// </summary>
    public struct MarkerInfo
    {
        /// <summary>
        /// 测温工具类型
        /// </summary>
        public MarkerType Type;
        /// <summary>
        /// 工具名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 工具发射率
        /// </summary>
        public float Emissivity;
        /// <summary>
        /// 工具的锚点列表
        /// </summary>
        public PointInfo[] PointInfoList;
    }

    /// <summary>
    /// 等温线参数
    /// </summary>
    public struct IsotherInfo
    {
        /// <summary>
        /// 是否打开:1开启  其他关闭
        /// </summary>
        public byte IsEnable;
        /// <summary>
        /// 等温线上限:℃
        /// </summary>
        public float Max;
        /// <summary>
        /// 等温线下限:℃
        /// </summary>
        public float Min;
    }

    /// <summary>
    /// 色盘混合模式参数
    /// </summary>
    public struct MixInfo
    {
        /// <summary>
        /// 混合模式下的最低温度:单位℃
        /// </summary>
        public float MixMin;
        /// <summary>
        /// 混合模式下的最高温度:单位℃
        /// </summary>
        public float MixMax;
    }

    /// <summary>
    /// 色盘参数
    /// </summary>
    public struct PaletteInfo
    {
       /// <summary>
       /// 色盘名称
       /// </summary>
        public string PalName;
        /// <summary>
        /// 是否颠倒显示
        /// </summary>
        public bool IsInvert;
    }

    /// <summary>
    /// 定标数据结构体
    /// </summary>
    public struct LUTInfo
    {
        /// <summary>
        /// 查找表AD
        /// </summary>
        public ushort[] ADArray;

        /// <summary>
        /// 查找表温度
        /// </summary>
        public float[] TempArray;
    }

    /// <summary>
    /// 基准参数
    /// </summary>
    public struct BasetempInfo
    {
        /// <summary>
        /// 基准温度类型
        /// </summary>
        public BasetempType Type;
        /// <summary>
        /// 当TYPE为NULL_BASE或者Temp，该字段为空；
        /// 当TYPE为TARGET，该字段对应于温度工具名称。
        /// </summary>
        public string TargetName;
        /// <summary>
        /// 当TYPE为TARGET，该字段对应于基准温度取值模式
        /// </summary>
        public BaseTempTargetType ValueType;
        /// <summary>
        /// ：当TYPE为NULL_BASE或者Temp，该字段为设定值
        /// </summary>
        public float Basetemp;
    }

    /// <summary>
    /// 基准温度类型
    /// </summary>
    public enum BasetempType : int
    {
        /// <summary>
        /// 纠偏值
        /// </summary>
        NullBase = 1,
        /// <summary>
        /// 基准温度值
        /// </summary>
        Temp = 2,
        /// <summary>
        /// 基准温度跟随工具
        /// </summary>
        Target = 3,
    }

    /// <summary>
    /// GPS坐标
    /// “10，国际标准定义，经纬度用度小数表示：如119.2022弧度”
    /// </summary>
    public struct LocationInfo
    {
        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude;
        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude;
        /// <summary>
        /// 海拔
        /// </summary>
        public double Altitude;
        /// <summary>
        /// 方线，单位：“度
        /// </summary>
        public short Direction;
    }

    /// <summary>
    /// 文件打开模式
    /// </summary>
    public enum FileMode : int
    {
        /// <summary>
        /// 创建文件模式，不能创建已存在文件
        /// </summary>
        Create = 1,
        /// <summary>
        /// 打开文件模式，可以打开已存在文件进行编辑
        /// </summary>
        Open = 2,
    }

    /// <summary>
    /// 文件类型
    /// </summary>
    public enum FileType : int
    {
        /// <summary>
        /// Fotric图片
        /// </summary>
        Fotric = 1,
        /// <summary>
        /// 通用格式图片，不含红外信息
        /// </summary>
        Grid = 2,
    }

    /// <summary>
    /// 色盘类型
    /// </summary>
    public enum PaletteNo : int
    {
        /// <summary>
        /// These numbers do not line up with libvt_enum_palette. IRON is 1 here but 2 there, and
        /// GRAY is 2 here while GREY is 1 there. Converting between the two must go through a name
        /// table, not a cast. There is no member 0, so default(PaletteNo) names no palette, while
        /// libvt uses 0 for none.
        /// </summary>
        IRON = 1,
        GRAY = 2,
        IRON10 = 3,
        /// <summary>
        /// RAINBOW is 4 in both enums. It is the only member where a cast lands on the same-named
        /// palette, so it is no pattern to rely on.
        /// </summary>
        RAINBOW = 4,
        GREY10 = 5,
        GREYRED = 6,
        MIDGREY = 7,
        YELLOW = 8,
        RAIN = 9,
        RAIN10 = 10,
        BLUE = 11,
        GLOWBOW = 12,
        /// <summary>
        /// MEDICAL is 13 here and 5 in libvt_enum_palette. Most members here, such as IRON10 or
        /// PRISM, have no same-named member there at all.
        /// </summary>
        MEDICAL = 13,
        MIDGREEN = 14,
        PRISM = 15,
        /// <summary>
        /// Members run 1 to 16 without gaps, and any value outside that range names no palette.
        /// </summary>
        MEDICAL10 = 16
    }

    /// <summary>
    /// StringAndBuff结构体
    /// </summary>
    public struct LibbyteInfo
    {
        /// <summary>
        ///长度
        /// </summary>
        public Int32 length;
        /// <summary>
        /// 指向某处地址的指针
        /// </summary>
        public System.IntPtr BufferPtr;
    }
}
