/*
 * Supplies the read-only attachment list for a stored task record's diagnosis view. LoadData turns
 * each attachment's IR and DC image paths into a DataItemExtDataVO and hands the list to the view.
 * A null attachment list gives the view an empty list instead of failing.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Main
{
    public class RecordTaskDataItemDetailDiagnosisController : DataItemDetailDiagnosisController
    {
        private List<NORVAVAN.PdmIR.Application.Task.DTO.AttachmentDTO> attachments;

        public RecordTaskDataItemDetailDiagnosisController(List<NORVAVAN.PdmIR.Application.Task.DTO.AttachmentDTO> attachments)
        {
            this.attachments = attachments;
        }

        public override void LoadData()
        {
            List<DataItemExtDataVO> exDataList = new List<DataItemExtDataVO>();
            if (attachments != null)
            {
                attachments.ForEach(edi =>
                {
                    DataItemExtDataVO data = new DataItemExtDataVO();
                    data.IRImagePath = edi.IRPath;
                    data.DCImagePath = edi.DCPath;
                    exDataList.Add(data);
                });
            }
            this.view.ExDatas = exDataList;
            this.view.ReadOnly = true;
        }
    }
}
