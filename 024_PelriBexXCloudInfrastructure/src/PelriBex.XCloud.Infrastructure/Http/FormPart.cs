namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// multipart/form-data 表单项
    /// </summary>
    public class FormPart
    {
        /// <summary>
        /// 表单项名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 文本值，或文件项的本地文件路径
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 表单项类型
        /// </summary>
        public FormPartType Type { get; set; }

        public FormPart(string name, string value, FormPartType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        /// <summary>
        /// 压缩文件表单项
        /// </summary>
        public static FormPart NewZipFilePart(string name, string filePath)
        {
            return new FormPart(name, filePath, FormPartType.File);
        }
    }
}
