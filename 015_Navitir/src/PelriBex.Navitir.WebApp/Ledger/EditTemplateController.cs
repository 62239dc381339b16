/*
 * Manages the template images and target lists of inspection points. Upload takes a multipart form
 * with a ledger ID, a point ID and an infrared image. It writes the image to the temp directory
 * under a fresh cache ID, renders its visual image beside it, registers both paths in
 * TemplateFileCache and returns the cache ID with both images as Base64. Update saves the target
 * list for a point, taking its images from that cache entry when FileCacheId is given, or from
 * copies of the point's stored template when it is not. SaveImage, used by Update, re-renders an
 * image pair only when the requested view type differs from the file's current one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.IR;
using PelriBex.Navitir.WebApp.Ledger.Cache;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using DevServiceResult = NORVAVAN.PdmIR.Application.AppServiceResult;
using LedgerID = PelriBex.Navitir.Types.LedgerID;

namespace PelriBex.Navitir.WebApp.Ledger
{
    [ApiAuth]
    [RoutePrefix("web/ledger/point/template")]
    public class EditTemplateController : ApiController
    {
        [Route("image/upload")]
        [HttpPost]
        public async Task<ApiResult<TemplateImageResponseModel>> Upload()
        {
            ApiResult<TemplateImageResponseModel> result = new ApiResult<TemplateImageResponseModel>();
            // Only multipart/form-data bodies are accepted; anything else fails before the body is
            // read.
            if (!Request.Content.IsMimeMultipartContent("form-data"))
            {
                result.IsFailed(ApiCode.Upload_Fail);
                return result;
            }

            // MultipartMemoryStreamProvider buffers every part in memory, so the parts below can
            // be read in any order.
            MultipartMemoryStreamProvider provider = new MultipartMemoryStreamProvider();
            await Request.Content.ReadAsMultipartAsync(provider);

            //遍历表单数据
            string ledgerID = "";
            string pointID = "";

            // The "N" format gives 32 hex digits without hyphens, and both temp file names start
            // with it, so the IR and visual files of one upload share one prefix.
            string cachedID = Guid.NewGuid().ToString("N");
            string irImagePath = Path.Combine(Path.GetTempPath(), cachedID + "-IR.jpg");
            string dcImagePath = Path.Combine(Path.GetTempPath(), cachedID + "-IMG.jpg");


            int count = 0;
            // Parts are picked by whether their disposition name contains a key, not by exact
            // match; parts with other names are skipped and not counted.
            for (int index = 0; index < provider.Contents.Count; index++)
            {
                HttpContent httpContent = provider.Contents[index];
                string cdName = httpContent.Headers.ContentDisposition.Name;

                if (cdName.Contains("ledgerID"))
                {
                    byte[] bytes = await httpContent.ReadAsByteArrayAsync();
                    ledgerID = Encoding.UTF8.GetString(bytes);
                    count++;
                }
                else if (cdName.Contains("pointID"))
                {
                    byte[] bytes = await httpContent.ReadAsByteArrayAsync();

                    pointID = Encoding.UTF8.GetString(bytes);
                    count++;
                }
                else if (cdName.Contains("irImage"))
                {
                    // The IR bytes go to irImagePath because IRAdapter.Open below reads from a
                    // file path; a failed write stops the upload.
                    if (!FileUtil.WriteByteToFile(await httpContent.ReadAsByteArrayAsync(), irImagePath))
                    {
                        result.IsFailed(ApiCode.Ledger_TemplateImage_Error);
                        return result;
                    }
                    count++;
                }
            }

            // Exactly three recognised parts are needed; a missing part fails, and so does a
            // repeated one, for example two irImage parts giving a count of 4.
            if (count != 3)
            {
                result.IsFailed(ApiCode.Upload_Fail);
                return result;
            }

            // A field can be present yet empty, which the count check does not catch.
            if (string.IsNullOrEmpty(ledgerID) || string.IsNullOrEmpty(pointID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            //检查台账是否存在，是否存在指定点
            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            if (!r.Data.InspectionPointList.Exists(a => string.Equals(a.ID, pointID)))
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return result;
            }

            IRAdapter irDevice = new IRAdapter();
            // A file that IRAdapter cannot open is refused as a bad template image.
            if (!irDevice.Open(irImagePath))
            {
                result.IsFailed(ApiCode.Ledger_TemplateImage_Error);
                return result;
            }

            // The IR file is saved back first, then its visual image is rendered to dcImagePath,
            // so both files exist before they are read for the response.
            irDevice.Save();
            irDevice.GetVisualImage()
                .Save(dcImagePath);
            Size size = irDevice.GetSize();
            // The view mode is carried as the integer from GetHashCode, the same form SaveImage
            // compares against ViewType.
            IRViewMode viewMode = irDevice.GetIRViewMode();

            TemplateImageCacheModel imageCache = new TemplateImageCacheModel
            {
                ID = cachedID, IRFilePath = irImagePath, DCFilePath = dcImagePath,
                Height = size.Height, Width = size.Width, ViewModel = viewMode.GetHashCode()
            };

            TemplateImageResponseModel response = new TemplateImageResponseModel
            {
                PointID = pointID, FileCacheId = cachedID,
                DcImageData = FileUtil.FileToBase64String(dcImagePath),
                IrImageData = FileUtil.FileToBase64String(irImagePath),
                Height = size.Height, Width = size.Width, ViewModel = viewMode.GetHashCode()
            };

            // The cache entry is added last, after every earlier check has passed, so an upload
            // that fails is never registered for Update to find by FileCacheId.
            TemplateFileCache.Add(imageCache);
            result.IsSuccess(response);
            result.Message = AttributeUtil.GetDescription(9008);
            return result;
        }

        [Route("target/update")]
        [HttpPost]
        public ApiResult Update(TemplateTargetInfoModel templateTargetInfoModel)
        {
            QueryLocalLedgerService ledgerAppService =
                new QueryLocalLedgerService();
            ApiResult<ViewModel.LedgerID> result = new ApiResult<ViewModel.LedgerID>();
            // At least one target is required, and each target Id must appear once and parse as an
            // int.
            if (templateTargetInfoModel == null ||
                string.IsNullOrEmpty(templateTargetInfoModel.LedgerID) ||
                string.IsNullOrEmpty(templateTargetInfoModel.PointID) ||
                templateTargetInfoModel.InspectTargetList == null ||
                templateTargetInfoModel.InspectTargetList.Count < 1)
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            foreach (InspectPointTargetModel target in templateTargetInfoModel.InspectTargetList)
            {
                // Each target is compared with the whole list, so two entries with the same Id
                // string fail; "1" and "01" are different strings and pass this check, although
                // both parse to 1.
                if (templateTargetInfoModel.InspectTargetList.FindAll(a =>
                        string.Equals(target.Id, a.Id)).Count > 1)
                {
                    result.IsFailed(ApiCode.Request_Parm_Error);
                    return result;
                }

                int id;
                if (!int.TryParse(target.Id, out id))
                {
                    result.IsFailed(ApiCode.Request_Parm_Error);
                    return result;
                }
            }

            //检查台账是否存在
            AppServiceResult<LedgerDTO> ledgerResult =
                new QueryLocalLedgerService().GetLedger(new LedgerID(templateTargetInfoModel
                    .LedgerID));
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledgerDto = ledgerResult.Data;

            //检查点文件是否存在
            if (!ledgerDto.InspectionPointList.Exists(a =>
                    string.Equals(a.ID, templateTargetInfoModel.PointID)))
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return result;
            }

            if (templateTargetInfoModel.InspectTargetList == null ||
                templateTargetInfoModel.InspectTargetList.Count <= 0)
            {
                result.IsFailed(ApiCode.Ledger_Template_HaveOneTarget);
                return result;
            }


            TemplateImageCacheModel imageCache = null;
            // With no FileCacheId the point's stored template is reused; otherwise the images come
            // from an earlier upload.
            if (string.IsNullOrEmpty(templateTargetInfoModel.FileCacheId))
            {
                AppServiceResult<PointTemplateDTO> pointRequest
                    = ledgerAppService.GetPointTemplate(new PointTemplateRequest(
                        templateTargetInfoModel.LedgerID, templateTargetInfoModel.PointID));
                if (!pointRequest.IsSuccess || pointRequest.Data == null)
                {
                    result.IsFailed(ApiCode.Ledger_TemplateImage_Error);
                    return result;
                }

                // The stored files are copied into the temp directory under their own file names,
                // overwriting older copies, so SaveImage re-renders the copies and leaves the
                // stored originals untouched.
                string irPath = Path.Combine(Path.GetTempPath(),
                    Path.GetFileName(pointRequest.Data.IRPath));
                string dcPath = Path.Combine(Path.GetTempPath(),
                    Path.GetFileName(pointRequest.Data.DCPath));

                File.Copy(pointRequest.Data.IRPath, irPath, true);
                File.Copy(pointRequest.Data.DCPath, dcPath, true);

                // The model SaveImage returns holds only the paths and size; its ID and ViewModel
                // stay at their defaults here.
                imageCache = SaveImage(irPath, dcPath, templateTargetInfoModel.ViewType);
                if (imageCache == null)
                {
                    result.IsFailed(ApiCode.Ledger_TemplateImage_Error);
                    return result;
                }
            }
            else
            {
                // Cached entries come from Upload; an unknown ID fails instead of falling back to
                // the stored template.
                imageCache = TemplateFileCache.Get(templateTargetInfoModel.FileCacheId);
                if (imageCache == null)
                {
                    result.IsFailed(ApiCode.Ledger_Template_CacheFile_NotExist);
                    return result;
                }

                // SaveImage rewrites the cached files in place when the view type changed. Only
                // its null result is used; the cached model itself, with its ID and upload-time
                // view mode, goes into the request.
                if (SaveImage(imageCache.IRFilePath, imageCache.DCFilePath, templateTargetInfoModel.ViewType) ==
                    null)
                {
                    result.IsFailed(ApiCode.Ledger_TemplateImage_Error);
                    return result;
                }
            }

            SavePointTemplateRequest request
                = LedgerConvert.ToSavePointTemplateRequest(imageCache, templateTargetInfoModel);

            DevServiceResult r = new SavePointTemplateService().Save(ledgerDto,
                new PointID(templateTargetInfoModel.PointID), request);
            if (!r.IsSuccess)
            {
                result.IsFailed(ApiCode.Update_Fail);
                return result;
            }

            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9004);

            return result;
        }

        /// <summary>
        /// Opens the IR file, and only when its current view mode integer differs from viewType
        /// does it switch the mode, save the IR file and overwrite dcFilePath with the new visual
        /// image. Returns null if the file cannot be opened, otherwise a model with the two paths
        /// and the image size.
        /// </summary>
        private TemplateImageCacheModel SaveImage(string irFilePath, string dcFilePath, int viewType)
        {
            IRAdapter irDevice = new IRAdapter();
            if (!irDevice.Open(irFilePath))
            {
                return null;
            }

            IRViewMode oldMode = irDevice.GetIRViewMode();
            if (oldMode.GetHashCode() != viewType)
            {
                irDevice.SetViewModel(viewType);
                irDevice.Save();
                irDevice.GetVisualImage()
                    .Save(dcFilePath);
            }

            Size size = irDevice.GetSize();

            return new TemplateImageCacheModel
            {
                DCFilePath = dcFilePath, IRFilePath = irFilePath, Width = size.Width,
                Height = size.Height
            };
        }
    }
}
