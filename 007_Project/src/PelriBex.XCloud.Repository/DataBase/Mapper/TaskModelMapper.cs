/*
 * Maps TaskModel to table PM_Task with UUID as the key Dommel uses for lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class TaskModelMapper : DommelEntityMap<TaskModel>
    {
        public TaskModelMapper()
        {
            this.ToTable("PM_Task");

            this.Map(m => m.UUID).IsKey();
        }
    }
}
