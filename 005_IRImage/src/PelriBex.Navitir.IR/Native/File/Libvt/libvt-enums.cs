namespace PelriBex.Navitir.IR.Native.File.Libvt
{   
    /// <summary>
    /// @type libvt_enum_preview_method
    /// @brief 预览（快速分析）算法方法列表。
    /// 使用快速分析算法，通过亮点分析，解决温度范围分配问题，以更好的显示热像图。
    /// 解决那些场景下无法自动分配高亮区域显示效果好的温度范围。
    /// 亮点模式有2种，默认的最大最小值点模式及温差模式
    /// </summary>
    public enum libvt_enum_preview_method
    {
        /// <summary>
        /// libvt_st_preview_param stores this in a plain int field, so these numbers are what
        /// native code sees. MINMAX = 1 is the stated default, but a zeroed struct gives NONE.
        /// </summary>
        LIBVT_PRV_NONE	   = 0,  //!< 不使用亮点分析，仅仅通过图像快速分析直接得到较佳的高低温值。
        LIBVT_PRV_MINMAX   = 1,  //!< *默认模式，使用亮点分析，参考最大最小值，按照一定比例得到较佳的高低温值
        LIBVT_PRV_TPE      = 2,  //!< 使用亮点分析，参考温差值，按照一定比例得到较佳的高低温值
    };

    /// <summary>
    /// @type libvt_enum_error_code
    /// @brief 错误代码
    /// </summary>
    public enum libvt_enum_error_code
    {
        /// <summary>
        /// Only 0 means success, so test for LIBVT_EC_OK rather than for one particular failure
        /// code.
        /// </summary>
        LIBVT_EC_OK           = 0,  //!< OK，正常
        LIBVT_EC_FAIL         = 1,  //!< Fail，通用错误类型
        LIBVT_EC_MEM          = 2,  //!< Malloc Failed，内存不足
        LIBVT_EC_CPU          = 3,  //!< 不支持此CPU
        LIBVT_EC_LIMIT        = 4   //!< 对象类型不受支持
    };

    /// <summary>
    /// @type libvt_enum_colorspace
    /// @brief 色彩空间类型
    /// </summary>
    public enum libvt_enum_colorspace
    {
        LIBVT_CSP_NONE        = 0,  //!< 无
        LIBVT_CSP_RGBA        = 1,  //!< RGBA
        LIBVT_CSP_YUV         = 2,  //!< YUV
        /// <summary>
        /// BGR and RGB differ only in byte order, so picking the wrong one swaps the red and blue
        /// channels.
        /// </summary>
        LIBVT_CSP_BGR         = 3,  //!< BGR	
        LIBVT_CSP_RGB         = 4   //!< RGB
    };

    /// <summary>
    /// @type libvt_enum_palette
    /// @brief 色盘类型
    /// </summary>
    public enum libvt_enum_palette
    {
        LIBVT_PAL_NONE        = 0,  //!< 无
        LIBVT_PAL_GREY        = 1,  //!< 黑白
        LIBVT_PAL_IRON        = 2,  //!< 铁红
        LIBVT_PAL_RAIN        = 3,  //!< 彩虹1
        LIBVT_PAL_RAINBOW     = 4,  //!< 彩虹
        LIBVT_PAL_MEDICAL     = 5   //!< 医疗
    };

    /// <summary>
    /// @type libvt_enum_t_ray_method
    /// @brief 图像渲染方式类型
    /// </summary>
    public enum libvt_enum_t_ray_method
    {
        LIBVT_TR_NONE         = 0,  //!< 无
        LIBVT_TR_NORMAL       = 1,  //!< 常规
        LIBVT_TR_HIGH         = 2,  //!< 高温
        LIBVT_TR_LOW          = 3,  //!< 低温
        LIBVT_TR_RANGE        = 4,  //!< 区间
        LIBVT_TR_BLEND        = 5   //!< 混合
    };

    /// <summary>
    /// @type libvt_enum_buffer
    /// @brief 处理后原始Buffer内容
    /// </summary>
    public enum libvt_enum_buffer
    {
        /// <summary>
        /// This is the same 256 as the SizeConst on libvt_st_cbar.b, so change both together.
        /// </summary>
        LIBVT_STR_BUFSZ       = 256 //!< 处理后原始Buffer
    };
}
