/*
 * Loads a ledger spreadsheet into a Ledger and returns a Result holding either the ledger or a
 * localized error message. It first checks that the file exists, then picks a column map by the
 * runtime type of the configured IConfiguration. After that it checks the sheet format, reads the
 * rows, rejects an empty sheet or any incomplete row, and requires a single ledger name. Only then
 * are the rows handed to LedgerConverter.ToLedger.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Repository.File.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.XCloud.Repository.Converter
{
    public class LedgerExcelFileConverter
    {
        /// <summary>
        /// Rows are read from this index on. The same offset is added to the loop index when a bad
        /// row is reported.
        /// </summary>
        private static readonly int START_ROW_INDEX = 3;
        /// <summary>
        /// Resolved once from the IoC container when the class is first used; its type decides
        /// which column map applies.
        /// </summary>
        private static PelriBex.Navitir.Config.IConfiguration configuration = IoCHelper.GetInstance<PelriBex.Navitir.Config.IConfiguration>();
        public static Result<Ledger> ToLedger(string excelFilePath)
        {
            //判断文件是否存在
            if (!System.IO.File.Exists(excelFilePath))
            {
                // The "{0}" placeholder in the localized text is replaced with the file path.
                return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResFileFormatError").Replace("{0}", excelFilePath) };
            }
            List<LedgerExcelFileRowModel> rowModels = new List<LedgerExcelFileRowModel>();
            // The NaviPdM configuration uses ExcelRowMap, which supplies the ledger name from the
            // sheet; any other configuration uses ExcelNaviTiRRowMap.
            if (configuration is PelriBex.Navitir.Config.NaviPdM.NaviPdMConfiguration)
            {
                //格式检查
                if (!ExcelHelper.CheckExcel(excelFilePath, START_ROW_INDEX, LedgerExcelFileRowModel.ExcelRowMap))
                {
                    return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResFileFormatError") };
                }
                //读取数据
                rowModels = ExcelHelper.ReadExcel<LedgerExcelFileRowModel>(excelFilePath, START_ROW_INDEX, LedgerExcelFileRowModel.ExcelRowMap);
            }
            else
            {
                //格式检查
                if (!ExcelHelper.CheckExcel(excelFilePath, START_ROW_INDEX, LedgerExcelFileRowModel.ExcelNaviTiRRowMap))
                {
                    return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResFileFormatError") };
                }
                //读取数据
                rowModels = ExcelHelper.ReadExcel<LedgerExcelFileRowModel>(excelFilePath, START_ROW_INDEX, LedgerExcelFileRowModel.ExcelNaviTiRRowMap);
                // In this branch every row gets the same default ledger name, so the one-ledger
                // check below always passes for it.
                rowModels.ForEach(p =>
                {
                    p.LedgerName = LanguageUtil.GetLanguageStr("ResDefaultLedger");
                });
            }
            //检查数据是否为空
            if (rowModels == null || rowModels.Count == 0)
            {
                return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResFileNoData") };
            }
            for (int i = 0; i < rowModels.Count; i++)
            {
                if (!rowModels[i].IsValid())
                {
                    // Example: the third row read (i = 2) is reported as 3 + 2 = 5.
                    return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResDataNotWhole").Replace("{0}", (START_ROW_INDEX + i).ToString()) };
                }
            }
            // Two distinct ledger names give two groups and the file is rejected.
            if (rowModels.GroupBy(p => p.LedgerName).Count() > 1)//一个文件只能包含一个台帐，不能包含多个台账
            {
                return new Result<Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResFileHaveManayLedger") };
            }
            var ledger = LedgerConverter.ToLedger(rowModels);
            return new Result<Ledger>(true) { Data = ledger };
        }
    }
}
