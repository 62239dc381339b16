/*
 * Maps TaskItemExModel to PM_TaskItemEx with a two-part key, TaskItemUUID plus ID, so Dommel
 * matches rows on both columns together.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class TaskItemExModelMapper : DommelEntityMap<TaskItemExModel>
    {
        public TaskItemExModelMapper()
        {
            this.ToTable("PM_TaskItemEx");

            this.Map(m => m.TaskItemUUID).IsKey();
            this.Map(m => m.ID).IsKey();
        }
    }
}
