using System;
using System.Runtime.InteropServices;

namespace PelriBex.Navitir.IR.Native.File.Libvt
{
    /// <summary>
    /// @type libvt_st_dnr_param
    /// @brief DNR参数
    /// </summary>
    public struct libvt_st_dnr_param
    {
        //    参数用途:	参数名称:        作用/效果:                          参数的平滑函数形式、取值等示例:  例如:	参数取值范围:	备注:
        public byte use_dct;	    //是否降噪开关	        开启或关闭平滑效果              0或1	0~1    0=关闭,1=开启;
        /// <summary>
        /// With no StructLayout, C# applies its default sequential layout: use_dct sits at offset
        /// 0, followed by three padding bytes, then dct_thr at 4, for a size of 8. A zeroed struct
        /// has dct_thr 0, which is below the stated range of 1 to 4.
        /// </summary>
        public int  dct_thr;		//平滑滤波的阈值	平滑时所排除点的过滤范围        1~4,     默认2	1~4    值越大，过滤排除的点越多;
    };

    /// <summary>
    /// @type libvt_st_dpe_param
    /// @brief DPE参数
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct libvt_st_dpe_param
    {
        /// <summary>
        /// The largest field is 2 bytes, so Pack = 8 has no effect here. Offsets are 0, 2, 4 and 6,
        /// for a size of 8.
        /// </summary>
        public byte  use_dpe;		//是否增强开关		    开启或关闭边缘增强效果,以及需要处理的迭代次数	默认2        0=关闭, 0>=X=开启, X=需要图像校正的次数;
        public ushort dpe_thr0;		//DPE的阈值0            开启边缘增强效果所在的温度，在这个温度之下的点不应用边缘增强               0~X=参考数据;
        public ushort dpe_thr1;		//DPE的阈值1            ...
        public ushort dpe_thr2;		//DPE的阈值2            ...
    };

    /// <summary>
    /// @type libvt_st_preview_param
    /// @brief 预览（快速分析）参数
    /// </summary>
    public struct libvt_st_preview_param
    {
        /// <summary>
        /// Offsets are method 0, md_cut 4, max_gain 8, fix 12, vlow 14 and vhigh 16, for a size of
        /// 20. vlow and vhigh only apply while fix is nonzero.
        /// </summary>
        public int method;			//快速分析算法的方法： 默认LIBVT_PRV_MINMAX = 1，无：LIBVT_PRV_NONE = 0，TPE模式：LIBVT_PRV_TPE = 2;
        public int md_cut;		    //亮点分析的范围 1至100 默认3;
        public int max_gain;        //预览模式的亮度增益值0~100   默认值30;
        public byte fix;            //预览模式用定义的温度范围开关 默认0;
        public ushort vlow;		    //预览模式的低温值，默认值为0;
        public ushort vhigh;		//预览模式的高温值，默认值为0;
    };

    /// <summary>
    /// @type libvt_st_t_ray_param
    /// @brief 图像渲染参数
    /// </summary>
    public struct libvt_st_t_ray_param
    {
        /// <summary>
        /// libvt_st_color is 3 bytes with byte alignment. Offsets are method 0, v0 4, v1 6, fg0 8,
        /// fg1 11, bg0 14 and bg1 17, for a total of 20 bytes.
        /// </summary>
        public int method;          //渲染模式 常规：LIBVT_TR_NORMAL = 1，高温：LIBVT_TR_HIGH = 2，低温：LIBVT_TR_LOW = 3，区间：LIBVT_TR_RANGE = 4，混合：LIBVT_TR_BLEND = 5;
        public ushort v0;		    //区间渲染模式的最低温，默认值为0;
        public ushort v1;		    //区间渲染模式的最高温，默认值为0;
        public libvt_st_color fg0;  //区间渲染模式1低温颜色线性渐变 从红色至蓝色,参考libvt_st_color;
        public libvt_st_color fg1;	//区间渲染模式1的高温颜色线性渐变 从红色至蓝色，参考libvt_st_color;
        public libvt_st_color bg0;  //区间渲染模式1的低温颜色线性渐变 从红色至蓝色，参考libvt_st_color;
        public libvt_st_color bg1;	//区间渲染模式1的高温颜色线性渐变 从红色至蓝色，参考libvt_st_color;
    };

    /// <summary>
    /// @type libvt_st_color
    /// @brief 颜色元素
    /// </summary>
    public struct libvt_st_color
    {
        public byte r;				//红色
        public byte g;				//绿色
        public byte b;				//蓝色
    };

    /// <summary>
    /// @type libvt_st_imgpt
    /// @brief 图像点(原始温度值)
    /// </summary>
    public struct libvt_st_imgpt
    {
        int x;						//X坐标	
        int y;						//Y坐标
    };

    /// <summary>
    /// @type libvt_st_image
    /// @brief 图像信息(IR)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct libvt_st_image  
    {
        /// <summary>
        /// On a 64-bit process ptr takes 8 bytes and the three ints follow, giving a size of 24. On
        /// a 32-bit process the size is 16.
        /// </summary>
        public IntPtr ptr;			//IR数据
        public int width;			//宽
        public int height;			//高
        public int linesize;		//行偏移
    };

    /// <summary>
    /// @type libvt_st_cbar
    /// @brief 色标返回数据
    /// </summary>
    public struct libvt_st_cbar
    {
        /// <summary>
        /// The total size is 2 + 2 + 256 × 3 = 772 bytes.
        /// </summary>
        public ushort vl;			//最低温
        public ushort vh;			//最高温
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public libvt_st_color[] b;	//色标值RGB(libvt_st_color)
    };
}
