/*
 * Tells Dapper.FluentMap.Dommel that TaskItemROIModel maps to the TaskItemROI table with the int
 * ID as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class TaskItemROIModelMapper : DommelEntityMap<TaskItemROIModel>
    {
        public TaskItemROIModelMapper()
            : base()
        {
            ToTable("TaskItemROI");
            this.Map(x => x.ID).IsKey();
        }
    }

}
