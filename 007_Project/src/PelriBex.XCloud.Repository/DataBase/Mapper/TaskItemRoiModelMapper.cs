/*
 * Maps TaskItemRoiModel to PM_TaskItemROI with a two-part key, TaskItemUUID plus ID, so Dommel
 * matches rows on both columns together.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class TaskItemRoiModelMapper : DommelEntityMap<TaskItemRoiModel>
    {
        public TaskItemRoiModelMapper()
        {
            this.ToTable("PM_TaskItemROI");

            this.Map(m => m.TaskItemUUID).IsKey();
            this.Map(m => m.ID).IsKey();
        }
    }
}
