/*
 * Resolves a DC or IR image path for a task item. For a ResourceKey it asks the file resource
 * repository for the task ID, loads the task and finds the item whose ID equals the key's ID,
 * returning its DCPath or IRPath. Any other key type, a missing task ID, task or item, or an image
 * type other than DC or IR gives null.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Resource.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class FileTaskResource : BaseResource
    {
        private readonly IFileResourceRepository fileResourceRepository;
        private readonly ITaskRepository taskRepository;
        public FileTaskResource()
        {
            fileResourceRepository = IoCHelper.GetInstance<IFileResourceRepository>();
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        }

        public override ResourceValue GetValue(BaseResourceKey baseKey)
        {
            if (baseKey is ResourceKey)
            {
                var key = baseKey as ResourceKey;
                var taskId = fileResourceRepository.GetTaskResource(key);
                if (taskId != null)
                {
                    var task = taskRepository.GetTask(taskId);
                    if (task != null)
                    {
                        // Find returns the first item with that ID, so a later item with the same
                        // ID is never reached.
                        var taskItem = task.TaskItemDataList.Find(p => p.ID == key.ID);
                        if (taskItem != null)
                        {
                            switch (key.Type)
                            {
                                case FileImageType.DC:
                                    return new ResourceValue() { FilePath = taskItem.DCPath };
                                case FileImageType.IR:
                                    return new ResourceValue() { FilePath = taskItem.IRPath };
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
