/*
 * Maps TaskItemModel to the TaskItem table for Dapper.FluentMap.Dommel, using the ID property as
 * key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class TaskItemModelMapper : DommelEntityMap<TaskItemModel>
    {
        public TaskItemModelMapper()
            : base()
        {
            ToTable("TaskItem");
            this.Map(x => x.ID).IsKey();
        }
    }

}
