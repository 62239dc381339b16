/*
 * Dommel mapping for ReportTemplateModel that stores it in table PM_ReportTemplate and uses Name,
 * not an Id column, as the key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using Dommel;
using PelriBex.XCloud.Report.DataBase.Model;

namespace PelriBex.XCloud.Report.DataBase.Mapper
{
    public class ReportTemplateModelMapper : DommelEntityMap<ReportTemplateModel>
    {
        public ReportTemplateModelMapper()
            :base()
        {
            this.ToTable("PM_ReportTemplate");
            this.Map(x => x.Name)
                .IsKey();
        }
    }
}
