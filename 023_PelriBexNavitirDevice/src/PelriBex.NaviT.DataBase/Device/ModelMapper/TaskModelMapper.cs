/*
 * Maps TaskModel to the Task table for Dapper.FluentMap.Dommel, using the ID property as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class TaskModelMapper : DommelEntityMap<TaskModel>
    {
        public TaskModelMapper()
            : base()
        {
            ToTable("Task");
            this.Map(x => x.ID).IsKey();
        }
    }
}
