/*
 * Maps domain report templates to DTOs field by field, either one at a time or as a list.
 */
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Report.Converter
{
    public static class TemplateConverter
    {
        public static List<ReportTemplateDTO> ToTemplateDTO(List<ReportTemplate> reportTemplates){

            List<ReportTemplateDTO> reportTemplateDTOs = new List<ReportTemplateDTO>();
            // An empty input gives an empty list, and the order of templates is kept. The Images
            // list is assigned by reference, so the DTO and the entity share one list object.
            reportTemplates.ForEach((a)=>{
                reportTemplateDTOs.Add(new ReportTemplateDTO { 
                    Name = a.Name,
                    Images = a.Images,
                    CreateDate = a.CreateDate
                });
            });
            return reportTemplateDTOs;
        }

        public static ReportTemplateDTO ToTemplateDTO(ReportTemplate reportTemplate) 
        {
            return new ReportTemplateDTO() { 
                 Name = reportTemplate.Name,
                 Images = reportTemplate.Images,
                 CreateDate = reportTemplate.CreateDate
            };
        }
    }
}
