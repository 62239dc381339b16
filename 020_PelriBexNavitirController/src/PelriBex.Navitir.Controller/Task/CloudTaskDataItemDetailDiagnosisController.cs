/*
 * Turns the attachment list handed over by the detail controller into image-path pairs for the
 * read-only detailed-diagnosis view when its data is loaded.
 */
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Task
{
    /**
     * 云端任务数据详细诊疗--控制器
     */
    public class CloudTaskDataItemDetailDiagnosisController: DataItemDetailDiagnosisController
    {
        private List<AttachmentDTO> attachmentList;

        public CloudTaskDataItemDetailDiagnosisController(List<AttachmentDTO> attachmentList)
        {
            this.attachmentList = attachmentList;
        }

        /// <summary>
        /// Does nothing until a view is bound; each attachment becomes one entry holding its IRPath
        /// and DCPath, in list order.
        /// </summary>
        public override void LoadData()
        {
            if(this.view != null)
            {
                //1.转换数据项附加数据列表
                List<DataItemExtDataVO> attachmentVOList = new List<DataItemExtDataVO>();
                attachmentList.ForEach(edi =>
                {
                    DataItemExtDataVO dataItemExtDataVO = new DataItemExtDataVO();
                    dataItemExtDataVO.IRImagePath = edi.IRPath;
                    dataItemExtDataVO.DCImagePath = edi.DCPath;
                    attachmentVOList.Add(dataItemExtDataVO);
                });
                this.view.ExDatas = attachmentVOList;
                this.view.ReadOnly = true;
            }
        }
    }
}
