/*
 * Serves GET api/download by looking up a file record by id and streaming the file stored at its
 * path back as a download.
 */
using NORVAVAN.PdmIR.Application.Resource.Service;
using NORVAVAN.PdmIR.Application.Resource.DTO;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using PelriBex.Navitir.WebApi.Common;

namespace PelriBex.Navitir.WebApi.File
{
    [ApiAuth]
    public class DownloadFileController : ApiController
    {
        private QueryResourceValueService queryFileResourceService = new QueryResourceValueService();

        [Route("api/download")]
        [HttpGet]
        public HttpResponseMessage DownLoad(string fileId)
        {
            //返回结果
            try
            {
                // On success, Data.FilePath is the disk path passed to the handler.
                var resInfoResult = queryFileResourceService.GetResourceValue(fileId);
                if (resInfoResult.IsSuccess)
                {
                    var handler = new DownloadImageHandler();
                    return handler.Download(resInfoResult.Data.FilePath);
                }
                else
                {
                    return new HttpResponseMessage(HttpStatusCode.NoContent);
                }
            }
            catch (Exception)
            {
                // Any exception yields an empty 204, the same as a failed lookup; this includes
                // the handler failing to open the file.
                return new HttpResponseMessage(HttpStatusCode.NoContent);
            }
        }
    }
}
