/*
 * Maps TaskItemModel to table PM_TaskItem with UUID as the key Dommel uses for lookups and
 * updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class TaskItemModelMapper : DommelEntityMap<TaskItemModel>
    {
        public TaskItemModelMapper()
        {
            this.ToTable("PM_TaskItem");

            this.Map(m => m.UUID).IsKey();
        }
    }
}
