namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    /// 导入的模板类型.
    /// </summary>
    public enum ImportFileType
    {
        /// <summary>
        /// DAT类型模板.
        /// </summary>
        DAT = 0,

        /// <summary>
        /// ZIP类型模板.
        /// </summary>
        ZIP = 1,

        /// <summary>
        /// Profile类型模板.
        /// </summary>
        PZIP = 2
    }
}
