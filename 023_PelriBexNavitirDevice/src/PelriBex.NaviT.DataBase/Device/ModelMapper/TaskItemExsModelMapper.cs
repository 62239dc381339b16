/*
 * Tells Dapper.FluentMap.Dommel that TaskItemExsModel maps to the TaskItemExs table with the int
 * ID as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class TaskItemExsModelMapper : DommelEntityMap<TaskItemExsModel>
    {
        public TaskItemExsModelMapper()
            : base()
        {
            ToTable("TaskItemExs");
            this.Map(x => x.ID).IsKey();
        }
    }

}
