/*
 * Holds template image cache models in a static list shared by all callers, looked up by ID with
 * ordinal string comparison.
 */
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.Cache
{
    /// <summary>
    /// 模板图像Cache信息 
    /// </summary>
    public static class TemplateFileCache
    {
        static List<TemplateImageCacheModel> templateImageCacheList = new List<TemplateImageCacheModel>();

        public static void Add(TemplateImageCacheModel mode)
        {
            // Unlike ImportFileCache.Add, nothing is replaced here: adding the same ID twice
            // stores two entries, and Get returns the first one.
            templateImageCacheList.Add(mode);
        }

        public static TemplateImageCacheModel Get(string id)
        {
            return templateImageCacheList.Find(a => string.Equals(a.ID, id));
        }

        public static bool Exist(TemplateImageCacheModel mode)
        {
            return templateImageCacheList.Exists(a => string.Equals(a.ID, mode.ID));
        }
    }
}
