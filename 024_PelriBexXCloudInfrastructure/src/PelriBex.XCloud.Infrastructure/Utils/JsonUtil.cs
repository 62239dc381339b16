/*
 * Wraps Newtonsoft.Json with default serializer settings: ToJson and FromJson convert between
 * objects and JSON text, ToJsonFile writes ToJson's compact output to a file, and Deserialize
 * reads one JSON value straight from a UTF-8 stream.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// JSON序列化工具
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// 对象序列化为JSON
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="indented">是否缩进格式</param>
        public static string ToJson(this object obj, bool indented = false)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// JSON反序列化为对象
        /// </summary>
        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// 对象序列化后写入文件
        /// </summary>
        public static void ToJsonFile(object obj, string path)
        {
            // Output is never indented here, and File.WriteAllText with Encoding.UTF8 writes a
            // byte order mark first and replaces any existing file.
            File.WriteAllText(path, ToJson(obj), Encoding.UTF8);
        }

        /// <summary>
        /// 从流中反序列化对象
        /// </summary>
        public static T Deserialize<T>(Stream stream)
        {
            // Disposing the StreamReader at the end of the block also closes the caller's stream,
            // so it cannot be read again after this call.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            using (var jsonReader = new JsonTextReader(reader))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(jsonReader);
            }
        }
    }
}
