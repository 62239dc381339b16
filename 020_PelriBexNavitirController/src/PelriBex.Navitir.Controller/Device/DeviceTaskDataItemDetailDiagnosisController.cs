/*
 * Gives the diagnosis view the extra image pairs attached to one device task item, in read-only
 * mode.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceTaskDataItemDetailDiagnosisController : DataItemDetailDiagnosisController
    {
        private NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO;

        public DeviceTaskDataItemDetailDiagnosisController(NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO)
        {
            this.taskItemDTO = taskItemDTO;
        }

        /// <summary>
        /// Each attachment becomes one entry holding its IR and DC image paths. With a null item,
        /// ExDatas is not set at all, but ReadOnly is still applied.
        /// </summary>
        public override void LoadData()
        {
            if (taskItemDTO != null)
            {
                List<DataItemExtDataVO> exDataList = new List<DataItemExtDataVO>();
                if (taskItemDTO.AttachmentList != null)
                {
                    taskItemDTO.AttachmentList.ForEach(edi =>
                    {
                        DataItemExtDataVO ex = new DataItemExtDataVO();
                        ex.IRImagePath = edi.IRPath;
                        ex.DCImagePath = edi.DCPath;
                        exDataList.Add(ex);
                    });
                }
                view.ExDatas = exDataList;
            }
            view.ReadOnly = true;
        }
    }
}
