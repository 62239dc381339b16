/*
 * Small path helpers. Two of them strip the characters the platform reports as invalid for file
 * names or for paths. The third builds a unique path under the temp directory.
 */
using System;
using System.Text;
using System.IO;

namespace PelriBex.Utils
{
    public static class PathUtil
    {
        /// <summary>
        /// Filters the invalid file name chars.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static string FilterInvalidFileNameChars(this string fileName)
        {
            // Null and empty input are returned unchanged instead of being wrapped in a
            // StringBuilder.
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            StringBuilder builder = new StringBuilder(fileName);
            // Every occurrence of each invalid character is removed and nothing takes its place,
            // so "a/b" becomes "ab".
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                builder = builder.Replace(invalidChar.ToString(), string.Empty);
            }

            return builder.ToString();
        }


        /// <summary>
        /// Filters the invalid path chars.
        /// </summary>
        /// <param name="path">The path.</param>
        public static string FilterInvalidPathChars(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            StringBuilder builder = new StringBuilder(path);
            // The path set is smaller than the file-name set, so directory separators such as '/'
            // are kept.
            foreach (char invalidChar in Path.GetInvalidPathChars())
            {
                builder = builder.Replace(invalidChar.ToString(), string.Empty);
            }

            return builder.ToString();
        }

        public static string GetTempFilePath()
        {
            // A fresh GUID as the file name makes collisions unlikely. Only the path string is
            // built; no file is created.
            string tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            return tempFile;
        }
    }
}
