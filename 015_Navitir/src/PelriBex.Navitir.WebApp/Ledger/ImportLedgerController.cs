/*
 * Handles ledger import under web/ledger/import in two steps. Preview takes an uploaded Excel or
 * zip file and writes it to a temporary file. It converts that file with ConvertLedgerFileService
 * and caches the resulting LedgerDTO in ImportFileCache under its ID. Save and GetTemplate look
 * that DTO up by ID, so each needs a successful Preview in the same process first. Save hands the
 * cached DTO to ImportLedgerService; GetTemplate reads one inspect point's template from it
 * without touching stored ledgers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Ledger.Cache;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.WebApp.IR;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.Navitir.WebApp.Ledger
{
    /// <summary>
    /// 导入台账控制器
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/ledger/import")]
    public class ImportLedgerController : ApiController
    {
        /// <summary>
        /// 台账数据预览
        /// 请求信息：fileType文件类型，测试数据包端同xml文件Type；ledgerFile二进制文件流
        /// </summary>
        /// <returns></returns>
        [Route("preview")]
        [HttpPost]
        public async Task<ApiResult<ImportLedgerInfoModel>> Preview()
        {
            var result = new ApiResult<ImportLedgerInfoModel>();
            // Only multipart form-data uploads are accepted; any other content fails before
            // anything is read.
            if (!Request.Content.IsMimeMultipartContent("form-data"))
            {
                result.IsFailed(ApiCode.Upload_Fail);
                return result;
            }

            var streamProvider = new MultipartMemoryStreamProvider();
            await Request.Content.ReadAsMultipartAsync(streamProvider);

            // Stays Excel when no fileType part is sent, or when its value is neither "Excel" nor
            // "FZip".
            var fileType = LedgerFileType.EXCEL;
            byte[] fileData = null;

            for (var i = 0; i < streamProvider.Contents.Count; i++)
            {
                var part = streamProvider.Contents[i];
                // Parts are chosen by whether the form field name contains the keyword, so a name
                // that still carries its quotes, such as "ledgerFile" in quotes, matches.
                var name = part.Headers.ContentDisposition.Name;
                if (name.Contains("fileType"))
                {
                    var streamResult =  part.ReadAsByteArrayAsync();
                    string fileTypeStr = Encoding.UTF8.GetString(streamResult.Result);
                    if (fileTypeStr == "Excel")
                    {
                        fileType = LedgerFileType.EXCEL;
                    }
                    else if (fileTypeStr == "FZip")
                    {
                        fileType = LedgerFileType.ZIP;
                    }
                }
                else if (name.Contains("ledgerFile"))
                {
                    // If several file parts are sent, the last one read is kept.
                    fileData = await part.ReadAsByteArrayAsync();
                }
            }
            
            if (fileData == null)
            {
                result.IsFailed(ApiCode.Upload_Fail);
                return result;
            }

            // A new GUID in N format (32 hex digits, no hyphens) keeps uploads from overwriting
            // each other. The extension follows the type: .xlsx for Excel, .zip otherwise.
            string fileName = Guid.NewGuid().ToString("N");
            var path = Path.Combine(Path.GetTempPath(), fileName + (fileType == LedgerFileType.EXCEL ? ".xlsx" : ".zip"));
            if (!FileUtil.WriteByteToFile(fileData, path))
            {
                result.IsFailed(ApiCode.Upload_Fail);
                return result;
            }
            
            var convertLedgerService = new ConvertLedgerFileService();
            var request = new ConvertLedgerFileRequest(fileType, path);
            var convertResult = convertLedgerService.Convert(request);
            if (!convertResult.IsSuccess)
            {
                // The converter's own message is passed on instead of a fixed code.
                result.IsFailed(convertResult.Message);
                return result;
            }

            // Caching under the DTO's ID replaces any earlier preview with that ID, so a later
            // Save imports the most recent conversion.
            ImportFileCache.Add(convertResult.Data);

            result.IsSuccess(LedgerConvert.ToImportLedgerInfoModel(convertResult.Data));
            result.Message = AttributeUtil.GetDescription(9008);
            return result;
        }

        /// <summary>
        /// 保存台账数据
        /// 请求信息：台账ID
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <returns></returns>
        [Route("save")]
        [HttpPost]
        public ApiResult Save(LedgerID ledgerID)
        {
            var result = new ApiResult<ImportLedgerInfoModel>();

            if (ledgerID == null || string.IsNullOrEmpty(ledgerID.ID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }
            // Save never parses the file again. It imports only what a Preview cached under this
            // ID, and reports Ledger_Template_CacheFile_NotExist when nothing is cached.
            var ledgerDTO = ImportFileCache.Get(ledgerID.ID);
            if (ledgerDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_Template_CacheFile_NotExist);
                return result;
            }

            var saveLedgerService = new ImportLedgerService();
            // The cached entry stays in ImportFileCache after the import.
            var saveResult = saveLedgerService.Import(ledgerDTO);
            if (!saveResult.IsSuccess)
            {
                result.IsFailed(saveResult.Message);
                return result;
            }
            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9000);
            return result;
        }

        /// <summary>
        /// 根据台账缓存获取模板信息
        /// </summary>
        /// <param name="inspectPointID"></param>
        /// <returns></returns>
        [Route("template")]
        [HttpPost]
        public ApiResult<TemplateInfoModel> GetTemplate(InspectPointID inspectPointID)
        {
            var result = new ApiResult<TemplateInfoModel>();

            if (inspectPointID == null || string.IsNullOrEmpty(inspectPointID.LedgerID) ||
                string.IsNullOrEmpty(inspectPointID.PointID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            // Templates come from the cached import here, so points can be inspected before the
            // ledger has been saved.
            var ledger = ImportFileCache.Get(inspectPointID.LedgerID);
            if (ledger == null)
            {
                result.IsFailed(ApiCode.Ledger_Template_CacheFile_NotExist);
                return result;
            }

            var pointDTO = ledger.InspectionPointList.Find(a => string.Equals(a.ID, inspectPointID.PointID));
            if (pointDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return result;
            }
            // A point may exist without a template, and that case has its own failure code.
            if (pointDTO.Template == null)
            {
                result.IsFailed(ApiCode.Ledger_Template_NotExist);
                return result;
            }

            // IR data is loaded from the template's IRPath and combined with the point into the
            // response model.
            var irInfoModel = IRInfoModelUtil.GetIRInfoModel(pointDTO.Template.IRPath);
            var templateInfoModel = LedgerConvert.ToTemplateInfoModel(pointDTO, irInfoModel);

            result.IsSuccess(templateInfoModel);
            result.Message = AttributeUtil.GetDescription(9008);
            return result;
        }
    }
}
