/*
 * Turns a ledger's inspection points into numbered rows for a template-import view. For a chosen
 * point, it either opens an edit form or copies that point's template data into a template object
 * the caller supplied. The constructor takes the ledger, the points and that target template.
 * BindView must run before LoadData, ViewTemplate or LoadTemplate, since all three use the view.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using PelriBex.Dependency;
using System.Linq;
using PelriBex.LanguageUtils;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceTemplateImportController
    {
        private PelriBex.Navitir.Controller.ViewModel.Ledger.IDeviceTemplateLoadViewModel view;

        /// <summary>
        /// 当前台账对象
        /// </summary>
        private LedgerDTO ledger;

        /// <summary>
        /// 显示的巡检点
        /// </summary>
        private List<InspectionPointDTO> pointDtos;

        /// <summary>
        /// 选中的模版
        /// </summary>
        private PointTemplateDTO selectPointTemplate;

        /// <summary>
        /// Resolved from the dependency container when the controller is created. LoadTemplate
        /// opens and closes it for each call.
        /// </summary>
        protected readonly PelriBex.Navitir.IR.File.Adapter.IIRFileAdapter irFileAdapter = PelriBex.Dependency.DependencyContainer.Current.Resolve<PelriBex.Navitir.IR.File.Adapter.IIRFileAdapter>();

        public DeviceTemplateImportController(LedgerDTO ledgerDTO, List<InspectionPointDTO> points, PointTemplateDTO selectPointTemplateDTO)
        {
            ledger = ledgerDTO;
            pointDtos = points;
            // LoadTemplate changes this object in place, so the caller sees the new targets and
            // size through its own reference.
            selectPointTemplate = selectPointTemplateDTO;
        }

        public void BindView(PelriBex.Navitir.Controller.ViewModel.Ledger.IDeviceTemplateLoadViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            var deviceVoData = new List<DeviceVO>();
            // Rows are numbered from 1 in list order, so three points get 1, 2 and 3.
            int ord = 0;
            foreach (var point in pointDtos)
            {
                ord++;
                // First throws if the ledger has no location or device with the point's ID.
                var location = ledger.LocationList.First(p => p.ID == point.LocationID);
                var device = ledger.DeviceList.First(p => p.ID == point.DeviceID);
                var vo = new DeviceVO();
                vo.PointName = point.Part;
                vo.LocationName = location.Name;
                vo.DeviceName = device.Name;
                vo.CreateTime = point.UpdateTime;
                vo.UpdateTime = point.UpdateTime;
                vo.IsTemplateValid = point.IsTemplateValid;
                if (point.Template != null)
                {
                    // Casts the template's numeric state to the view's enum; a point with no
                    // template gets NoTemplate.
                    vo.TemplateStatus = (Navitir.Controller.VO.Main.TemplateStatus)point.Template.State;
                }
                else
                {
                    vo.TemplateStatus = Navitir.Controller.VO.Main.TemplateStatus.NoTemplate;
                }
                vo.PointID = point.ID;
                vo.Number = ord;
                deviceVoData.Add(vo);
            }

            // Each call replaces the whole row list on the view.
            view.DeviceVOs = deviceVoData;
        }

        /// <summary>
        /// 查看红外模板
        /// </summary>
        /// <param name="pointID"></param>
        public void ViewTemplate(string pointID)
        {
            // First throws if no shown point has this ID.
            var point = pointDtos.First(p => p.ID == pointID);
            if (point.IsTemplateValid)
            {
                // Rows are rebuilt only when the edit form returns true.
                if (view.ShowEditTemplateForm(new DeviceTemplateLocalController(this.ledger, point, true)))
                {
                    LoadData();
                }
            }
            else
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointTemplateNotExist"));
                return;
            }
        }

        /// <summary>
        /// 加载模板
        /// </summary>
        /// <param name="pointID"></param>
        public void LoadTemplate(string pointID)
        {
            var point = pointDtos.First(p => p.ID == pointID);

            // With no template, the caller's template is left untouched and Success is not called.
            if (point.Template == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointTemplateNotExist"));
                return;
            }
            this.selectPointTemplate.DetectionTargetList = point.Template.DetectionTargetList;
            // If Open fails, the detection targets are still copied, Width and Height keep their
            // old values, and Success is still called.
            if (irFileAdapter.Open(point.Template.IRPath))
            {
                var flirReaderSize = irFileAdapter.GetThermalSize();
                selectPointTemplate.Width = flirReaderSize.Width;
                selectPointTemplate.Height = flirReaderSize.Height;
                irFileAdapter.Close();
            }
            view.Success();
        }
    }
}
