/*
 * Holds the report template folder path, computed from the process working directory when the
 * class is first used, and an image marker string.
 */
using System;

namespace PelriBex.XCloud.Report
{
    public class Consts
    {
        public Consts()
        { } 
        public static string ReportTemplate = System.IO.Path.Combine(Environment.CurrentDirectory, "Template");

        public static string ReportTemplateImageFlag = "ImageTemp";
    } 
}
