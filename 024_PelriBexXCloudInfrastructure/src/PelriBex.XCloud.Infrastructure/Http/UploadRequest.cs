/*
 * Builds a multipart/form-data body for HttpClient.Upload from a list of FormPart items. The
 * constructor puts the per-instance boundary into ContentType, and GetFormData writes the same
 * boundary between parts, so header and body must come from the same instance. Text parts are
 * encoded with RequestEncoding, and each file part is read whole from disk into memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// HTTP POST上传请求（multipart/form-data）
    /// </summary>
    public class UploadRequest : PostRequest
    {
        /// <summary>
        /// A new Guid in "N" format (32 hex digits, no hyphens) gives each instance its own
        /// boundary.
        /// </summary>
        private readonly string boundary = "----" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// 表单项
        /// </summary>
        public List<FormPart> Parts { get; } = new List<FormPart>();

        public UploadRequest(HttpUri uri) : base(uri)
        {
            ContentType = "multipart/form-data; boundary=" + boundary;
        }

        public void AddPart(FormPart part)
        {
            Parts.Add(part);
        }

        /// <summary>
        /// 生成表单请求体
        /// </summary>
        public byte[] GetFormData()
        {
            using (var memory = new MemoryStream())
            {
                foreach (FormPart part in Parts)
                {
                    StringBuilder header = new StringBuilder();
                    // Layout for one text part named "id" with value "7": --B, CRLF,
                    // Content-Disposition: form-data; name="id", a blank line, 7, CRLF. A file
                    // part also gets a filename and a Content-Type line.
                    header.Append("--").Append(boundary).Append("\r\n");
                    header.Append("Content-Disposition: form-data; name=\"").Append(part.Name).Append("\"");
                    if (part.Type == FormPartType.File)
                    {
                        header.Append("; filename=\"").Append(Path.GetFileName(part.Value)).Append("\"\r\n");
                        header.Append("Content-Type: application/octet-stream");
                    }
                    header.Append("\r\n\r\n");
                    Write(memory, header.ToString());
                    if (part.Type == FormPartType.File)
                    {
                        // A missing file throws from File.ReadAllBytes, and the exception passes
                        // out of GetFormData and Upload.
                        byte[] data = File.ReadAllBytes(part.Value);
                        memory.Write(data, 0, data.Length);
                    }
                    else
                    {
                        Write(memory, part.Value);
                    }
                    Write(memory, "\r\n");
                }
                // The closing delimiter is the boundary with a trailing "--".
                Write(memory, "--" + boundary + "--\r\n");
                return memory.ToArray();
            }
        }

        private void Write(Stream stream, string text)
        {
            // Null text writes nothing.
            byte[] bytes = RequestEncoding.GetBytes(text ?? string.Empty);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
