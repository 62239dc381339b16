using System;
using System.Runtime.InteropServices;
using System.IO;

namespace PelriBex.Navitir.IR.Native.File.FJPG
{
    public static class LibFJPGApi
    {
        /// <summary>
        /// 0xFF is 255, the value the favTag notes give for not favourited; 32 marks a favourite.
        /// </summary>
        public const byte FAVTAG = 0xFF;        //收藏标记
        /// <summary>
        /// RADIAFLAG and INVERTFLAG share the value 1, and NORMALFLAG 0 is the off value.
        /// libfjpg_set_radiation accepts exactly these: 1 turns correction on, 0 leaves it off.
        /// </summary>
        public const byte RADIAFLAG = 0x01;     //自辐射矫正标志
        public const byte INVERTFLAG = 0x01;    //反转

        public const byte NORMALFLAG = 0x00;
        /// <summary>
        /// Public fixed sizes that any code built on them depends on. Changing one changes that
        /// code's buffer or array sizes as well.
        /// </summary>
        public const int CHARMAXSIZE = 128;
        public const int LUTMAXSIZE = 50;
        public const int POINTMAXSIZE = 20;

        /// <summary>
        /// A relative path, so loading works only where the loader finds Native\DLL\x86\libFJPG.dll
        /// under a directory it searches. If the library is 32-bit as the folder name says, the
        /// host process must be 32-bit as well.
        /// </summary>
        private const string Dll_PATH = @"Native\DLL\x86\libFJPG.dll";

        /// <summary>
        /// 打开指定的文件，并返回相关指针
        /// </summary>
        /// <param name="filename">文件全路径名</param>
        /// <param name="mode">打开模式，0 - 解析、查看、导出等；1 - 修改</param>
        /// <param name="result">操作结果,0 - 成功, -1 - 打开文件失败，-2 - 解析文件错误, -3 - HEAD错误, -4 - 没有IRT数据，-5 - 比特位数不对，-6 -压缩算法不支持</param>
        /// <returns>IR图像指针</returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr libfjpg_open(string filename, int mode, ref int result);

        /// <summary>
        /// 销毁指针
        /// </summary>
        /// <param name="imagePtr">IR图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_close(System.IntPtr imagePtr);

        /// <summary>
        /// 保存图像文件
        /// </summary>
        /// <param name="imagePtr">IR图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_save(System.IntPtr imagePtr);

        #region 结构化数据访问控制
        /// <summary>
        /// 获取相机参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="cameraInfoPtr">相机参数结构体</param>
        /// <param name="logoSize">是否有LOGO标识，0 - 无，非0 - logo的宽高</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_camera_info(
            System.IntPtr imagePtr,
            System.IntPtr cameraInfoPtr,
            ref int logoSize
            );

        /// <summary>
        /// 设置相机参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="cameraInfoPtr">相机参数结构体</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_camera_info(
            System.IntPtr imagePtr,
            System.IntPtr cameraInfoPtr
            );

        /// <summary>
        /// 获取镜头参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="lensInfoPtr">镜头参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_lens_info(
            System.IntPtr imagePtr,
            System.IntPtr lensInfoPtr
            );

        /// <summary>
        /// 设置镜头参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="lensInfoPtr">镜头参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_lens_info(
            System.IntPtr imagePtr,
            System.IntPtr lensInfoPtr
            );

        /// <summary>
        /// 获取伪彩信息，可以从伪彩数据图像和等级图像中转换得到
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="lutInfoPtr">伪彩信息指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_lut_info(
            System.IntPtr imagePtr,
            System.IntPtr lutInfoPtr
            );

        /// <summary>
        /// 设置伪彩信息，并不真正保存到文件头，而是等待保存的时候按照SDK文件本身的格式保存
        /// 暂时未知作用
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="lutInfoPtr">伪彩信息指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_lut_info(
            System.IntPtr imagePtr,
            System.IntPtr lutInfoPtr
            );

        /// <summary>
        /// 获取调色板信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="paletteInfoPtr">调色板信息</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_palette_info(
            System.IntPtr imagePtr,
            System.IntPtr paletteInfoPtr
            );

        /// <summary>
        /// 设置调色板信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="paletteInfoPtr">调色板信息</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_palette_info(
            System.IntPtr imagePtr,
            System.IntPtr paletteInfoPtr
            );

        /// <summary>
        /// 获取非矫正图像的宽
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        ///<returns>图像宽度</returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int libfjpg_get_width(
            System.IntPtr imagePtr
            );

        /// <summary>
        /// 获取非矫正图像的高度	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>		
        /// <returns>图像高度</returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int libfjpg_get_height(
            System.IntPtr imagePtr
            );

        /// <summary>
        /// 设置指定大小	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>		
        /// <param name="width">图像宽度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int libfjpg_set_width(
            System.IntPtr imagePtr, int width
            );

        /// <summary>
        /// 设置指定大小	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>		
        /// <param name="height">图像高度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int libfjpg_set_height(
            System.IntPtr imagePtr, int height
            );

        /// <summary>
        /// 获取红外参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="irparamInfo">红外参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_irparam_info(
            System.IntPtr imagePtr,
            ref IRParamInfo irparamInfo
            );

        /// <summary>
        /// 设置红外参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="irparamInfo">红外参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_irparam_info(
            System.IntPtr imagePtr,
            System.IntPtr irparamInfo
            );

        /// <summary>
        /// 获取基准参数
        /// </summary>
        /// <param name="imagePtr">IR图像指针</param>
        /// <param name="basetempInfoPtr">基准参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_basetemp_info(
            System.IntPtr imagePtr,
            System.IntPtr basetempInfoPtr
            );

        /// <summary>
        /// 设置基准参数
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="basetempInfoPtr">基准参数结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_basetemp_info(
            System.IntPtr imagePtr,
            System.IntPtr basetempInfoPtr
            );

        /// <summary>
        /// 获取标尺模式
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="scaleInfo">标尺模式</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_scale_mode(
            System.IntPtr imagePtr,
            ref ScaleModeInfo scaleInfo
            );

        /// <summary>
        /// 设置标尺模式
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="scaleInfo">标尺模式</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_scale_mode(
            System.IntPtr imagePtr,
            System.IntPtr scaleInfo
            );

        /// <summary>
        /// 获取色彩报警
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="colorAlarmInfo">色彩报警结构体指针</param>
        [DllImport(Dll_PATH, EntryPoint = "libfjpg_get_color_alarm_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern void llibfjpg_get_color_alarm_info(
            System.IntPtr imagePtr,
            ref ColorAlarmInfo colorAlarmInfo
            );

        /// <summary>
        /// 设置色彩报警
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="colorAlarmInfo">色彩报警结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_color_alarm_info(
            System.IntPtr imagePtr,
            System.IntPtr colorAlarmInfo
            );

        /// <summary>
        /// 获取地理位置信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="locationInfo">地理位置结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_location_info(
            System.IntPtr imagePtr,
            ref LocationInfo locationInfo
            );

        /// <summary>
        /// 设置地理位置信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="locationInfo">地理位置结构体指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_location_info(
            System.IntPtr imagePtr,
            System.IntPtr locationInfo
            );

        /// <summary>
        /// 获取文本留言指针	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">文本指针</param>		
        /// <param name="length">文本长度，传入0会返回最大长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_text(
            System.IntPtr imagePtr, System.IntPtr ptr, ref int length
            );

        /// <summary>
        /// 设置文本留言	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buf">文本数据</param>		
        /// <param name="length">文本长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_text(
            System.IntPtr imagePtr, byte[] buf, int length
            );

        /// <summary>
        /// 获取文字标签	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">文字标签</param>		
        /// <param name="length">文字标签长度，传入0会返回最大长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_tag(
            System.IntPtr imagePtr, System.IntPtr ptr, ref int length
            );

        /// <summary>
        /// 设置文字标签	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buf">文字标签数据</param>		
        /// <param name="length">文字标签长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_tag(
            System.IntPtr imagePtr, byte[] buf, int length
            );

        /// <summary>
        /// 获取收藏标记，32表示收藏，255表示未收藏	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte libfjpg_get_favTag(
            System.IntPtr imagePtr
            );

        /// <summary>
        /// 设置收藏标记，32表示收藏，255表示未收藏	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_favTag(
            System.IntPtr imagePtr,
            byte value
            );

        /// <summary>
        /// 获取语音类型	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern VoiceType libfjpg_get_voice_type(
            System.IntPtr imagePtr
            );

        /// <summary>
        /// 获取语音信息	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">语音指针</param>		
        /// <param name="length">语音指针长度，传入0会返回最大长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_voice(
            System.IntPtr imagePtr, System.IntPtr ptr, ref int length
            );

        /// <summary>
        /// 设置语音录制	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="type">语音类型</param>		
        /// <param name="buffer">语音数组</param>	
        /// <param name="length">语音长度</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_voice(
            System.IntPtr imagePtr, VoiceType type, byte[] buffer, int length
            );

        /// <summary>
        /// 获取拍摄时间
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buffer">SDK返回的拍摄时间结构体指针</param>
        /// <param name="length">拍摄时间的长度，只能设置成8，否则按8字节返回</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_shoottime(
            System.IntPtr imagePtr,
            System.IntPtr buffer,
            ref int length
            );

        /// <summary>
        /// 设置拍摄时间
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buffer">需要写入的拍摄时间结构体指针</param>
        /// <param name="length">拍摄时间的长度，只能设置成8，否则按8字节处理</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_shoottime(
            System.IntPtr imagePtr,
            byte[] buffer,
            int length
            );

        /// <summary>
        /// 获取混合模式信息	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="mixInfo">混合模式</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_mix_info(
            System.IntPtr imagePtr,
            ref MixInfo mixInfo
            );

        /// <summary>
        /// 设置混合模式信息	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="mixInfo">混合模式</param>	
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_mix_info(
            System.IntPtr imagePtr,
            System.IntPtr mixInfo
            );

        /// <summary>
        /// 获取混合模式信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">混合模式</param>
        /// <param name="dcImageSize">输出参数，可见光图像的大小, 如果图像尺寸不符则报错</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_view_info(
            System.IntPtr imagePtr,
            System.IntPtr ptr,
            ref int dcImageSize);

        /// <summary>
        /// 设置混合模式
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">可见光图像部分的数据指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_view_info(
            System.IntPtr imagePtr,
            System.IntPtr ptr);

        /// <summary>
        /// 获取标记信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="markerInfoPtr">标记信息指针</param>		
        /// <param name="count">标记信息个数</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_marker_info_list(
            System.IntPtr imagePtr,
            System.IntPtr markerInfoPtr,
            ref int count
            );

        /// <summary>
        /// 设置标记信息
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="markerInfoPtr">标记信息指针</param>		
        /// <param name="count">标记信息个数</param>		
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_marker_info_list(
            System.IntPtr imagePtr,
            System.IntPtr markerInfoPtr,
            int count
            );

        /// <summary>
        /// 获取libSDK自行定义的数据结构，目前用来保存矩形的大小	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">数据指针</param>		
        /// <param name="length">数据长度，传入0会返回最大长度</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_sdk_param(
            System.IntPtr imagePtr, System.IntPtr ptr, ref int length
            );

        /// <summary>
        /// 设置libSDK自行定义的数据结构，目前用来保存矩形的大小	       
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buffer">数据内容</param>		
        /// <param name="length">数据长度</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_sdk_param(
            System.IntPtr imagePtr, byte[] buffer, int length
            );

        /// <summary>
        /// 获取温度数据
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">温度数据</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_frame(
            System.IntPtr imagePtr, System.IntPtr ptr
            );

        /// <summary>
        /// 设置温度数据，温度假数据，需要调用libfjpg_save保存生效
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">温度数据</param>	
        /// <param name="length">温度数据长度</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_frame(
            System.IntPtr imagePtr, System.IntPtr ptr, int length
            );

        /// <summary>
        /// 获取封面图的数据，目前是一个界面模版图，用于保存打印报告的内容
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="ptr">封面图片指针</param>	
        /// <param name="length">封面图片的长度，目前无法指定</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_get_coverimage(
            System.IntPtr imagePtr, System.IntPtr ptr, ref int length
            );

        /// <summary>
        /// 设置封面图的数据，目前是一个界面模版图，用于保存打印报告的内容
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="buffer">封面图片数组</param>	
        /// <param name="length">封面图片的长度</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_coverimage(
            System.IntPtr imagePtr, byte[] buffer, int length
            );

        /// <summary>
        /// 设置温度帧
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="tempFrame">温度数组，其长度应为单帧的像素的个数，请确保与图像的宽高大小一致</param>
        [DllImport(Dll_PATH, EntryPoint = "libfjpg_set_tempframe", CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_Tempframe(
            System.IntPtr imagePtr, float[] tempFrame
            );

        /// <summary>
        /// 获取自辐射标志
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte libfjpg_get_radiation(
            System.IntPtr imagePtr
            );

        /// <summary>
        /// 设置自辐射标志
        /// </summary>
        /// <param name="imagePtr">JPG图像指针</param>
        /// <param name="bit">设置标志，1为开启自辐射矫正，0为不开</param>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void libfjpg_set_radiation(
            System.IntPtr imagePtr, byte bit
            );
        #endregion
        #region Private Members

        /// <summary>
        /// Tells whether the process, not the CPU, is 64-bit. It is read once, when the type is
        /// first initialized.
        /// </summary>
        private static bool is64CPU = Environment.Is64BitProcess;

        #endregion

    }
}
