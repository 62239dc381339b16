/*
 * Resolves a DC or IR image path for a task attachment, answering only ResourceAttchKey. The key's
 * ID is matched against each attachment's TaskItemID across all items of the task found through
 * the file resource repository, so one key can match several attachments; the key's hash tag then
 * picks the one whose path for the requested type hashes to the same tag.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Resource.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;
using System.Linq;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class FileTaskExResource : BaseResource
    {
        private readonly IFileResourceRepository fileResourceRepository;
        private readonly ITaskRepository taskRepository;

        public FileTaskExResource()
        {
            fileResourceRepository = IoCHelper.GetInstance<IFileResourceRepository>();
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        }

        public override ResourceValue GetValue(BaseResourceKey baseKey)
        {
            if (baseKey is ResourceAttchKey)
            {
                var key = baseKey as ResourceAttchKey;
                var taskId = fileResourceRepository.GetTaskExResource(key);

                if (taskId != null)
                {
                    var task = taskRepository.GetTask(taskId);
                    if (task != null)
                    {
                        var taskItem = task.TaskItemDataList;
                        foreach (var item in taskItem)
                        {
                            // Attachments whose path gives a different tag are skipped with
                            // continue, and the first match returns. A key type other than DC or
                            // IR returns null at the first attachment with a matching TaskItemID,
                            // without looking further.
                            foreach (var d in item.AttachmentList.Where(p => p.TaskItemID == key.ID))
                            {
                                if (key.Type == FileImageType.DC)
                                {
                                    if (!key.IsExist(d.DCPath)) continue;

                                    return new ResourceValue() { FilePath = d.DCPath };
                                }
                                else if (key.Type == FileImageType.IR)
                                {
                                    if (!key.IsExist(d.IRPath)) continue;
                                    return new ResourceValue() { FilePath = d.IRPath };
                                }
                                else
                                {
                                    return null;
                                }

                            }


                        }
                    }
                }
            }
            return null;
        }
    }
}
