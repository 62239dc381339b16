/*
 * Builds a pair of resource key strings from a request ID, one for the visible-light (DC) image
 * and one for the infrared (IR) image. For attachments, each key also takes that image's file
 * path. Both methods pass key objects to a shared GetResourceService and pack the two resulting
 * strings into a ResourceKeyDTO.
 */
using NORVAVAN.PdmIR.Application.Resource.DTO;
using NORVAVAN.PdmIR.Domain.Resource.Entity;
using NORVAVAN.PdmIR.Domain.Resource.Service;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Resource.Service
{
    /// <summary>
    /// 生成资源KEY服务
    /// </summary>
    public class GenerateResourceKeyService
    {
        /// <summary>
        /// One GetResourceService per instance, reused by both methods.
        /// </summary>
        private GetResourceService resourceService = new GetResourceService();

        /// <summary>
        /// 获取资源KEY
        /// </summary>
        /// <param name="keyDTO"></param>
        /// <returns></returns>
        public ResourceKeyDTO GetResourceKey(ResourceKeyRequest keyDTO)
        {
            // The same ID yields two keys that differ only by image type.
            string dcKey = resourceService.GenerateKeyString(new ResourceKey(keyDTO.ID, FileImageType.DC));
            string irKey = resourceService.GenerateKeyString(new ResourceKey(keyDTO.ID, FileImageType.IR));
            return new ResourceKeyDTO() { DCKey = dcKey, IRKey = irKey };
        }

        /// <summary>
        /// 获取附件资源的KEY
        /// </summary>
        /// <param name="keyDTO"></param>
        /// <returns></returns>
        public ResourceKeyDTO GetResourceAttachKey(ResourceAttachKeyRequest keyDTO)
        {
            // Attachment keys also carry a path: DCPath goes with the DC key and IRPath with the
            // IR key.
            string dcKey = resourceService.GenerateKeyString(new ResourceAttchKey(keyDTO.ID, FileImageType.DC, keyDTO.DCPath));
            string irKey = resourceService.GenerateKeyString(new ResourceAttchKey(keyDTO.ID, FileImageType.IR, keyDTO.IRPath));
            return new ResourceKeyDTO() { DCKey = dcKey, IRKey = irKey };
        }
    }
}
