/*
 * Drives a batch template editor that applies one set of detection targets to several inspection
 * points at once, building on the single-point template controller. The constructor hands the
 * first point to the base and then clears the single-point fields, so the point list drives
 * everything afterwards. LoadData opens the Batch_Modules.jpg image under the application's
 * Template folder and sets up the batch view. ShowSelectTemplateForm imports targets from an
 * existing template and redraws the markers. Save validates, asks about overwriting, then stores
 * the image and targets for the remaining points and copies the results into the ledger, with the
 * shared isChange flag deciding between saving and closing.
 */
using System.Linq;
using System;
using System.Collections.Generic;

using PelriBex.NaviTiR.ViewModel.Ledger.Notice;

using NORVAVAN.PdmIR.Application.Ledger.DTO;

using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using System.IO;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceTemplateBulkLocalController : DeviceTemplateLocalController
    {
        /// <summary>
        /// Points the batch template is written to; the same list instance goes to the device list
        /// form, so deletions made there also shrink this batch, and CheckPointHasTemplate can
        /// remove entries too.
        /// </summary>
        protected List<InspectionPointDTO> pointDtos;

        /// <summary>
        /// points must hold at least one entry, because points[0] is passed to the base constructor
        /// before the body runs; an empty list throws there.
        /// </summary>
        public DeviceTemplateBulkLocalController(LedgerDTO ledgerInfoDTO, List<InspectionPointDTO> points)
            : base(ledgerInfoDTO, points[0])
        {
            this.ledgerInfoDTO = ledgerInfoDTO;
            this.pointDtos = points;
            // Clearing these after the base constructor leaves the batch with no starting
            // template; pointTemplate stays null until a template is imported.
            this.pointDTO = null;
            this.pointTemplate = null;
        }

        public override void LoadData()
        {
            this.adapterController.SetPalleteVisible(false);
            this.adapterController.SetViewReadOnly(false);
            this.view.TitleContent = LanguageUtil.GetLanguageStr("ResBatchCreateMoodules");//标题内容 批量生成组建模板
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "Batch_Modules.jpg");
            // saveFilePath is assigned only when the image opens, and Save later sends it as
            // IRFilePath.
            if (OpenFile(path))
            {
                this.saveFilePath = this.irFileAdapter.GetFileName();
            }
            var view = this.view as IDeviceDetailBulkViewModel;
            if (view != null)
            {
                // The caption carries the current point count, e.g. 3 points give the
                // ResViewDevice text followed by "(3)".
                view.ViewDevice = LanguageUtil.GetLanguageStr("ResViewDevice") + "(" + pointDtos.Count.ToString() + ")";
                // Loading is offered only when some point already has a template, since only those
                // points are passed to the import form as sources.
                if (pointDtos.Any(p => p.Template != null))
                {
                    view.LoadTemplate = true;
                }
                else
                {
                    view.LoadTemplate = false;
                }
                view.IsBatch = true;
            }
        }

        public override void ShowDeviceListForm()
        {
            var view = this.view as IDeviceDetailBulkViewModel;
            if (view != null)
            {
                // The list form works on the same pointDtos instance, so the caption is rebuilt
                // afterwards to show any reduced count.
                view.ShowDeviceListForm(new DeviceTemplateListController(ledgerInfoDTO, pointDtos));
                view.ViewDevice = LanguageUtil.GetLanguageStr("ResViewDevice") + "(" + pointDtos.Count.ToString() + ")";
            }
        }

        public override void ShowSelectTemplateForm()
        {
            var view = this.view as IDeviceDetailBulkViewModel;
            if (view != null)
            {
                var dto = new PointTemplateDTO();
                // Nothing changes unless the import form returns true and filled dto with a target
                // list.
                if (view.ShowSelectTemplateForm(new DeviceTemplateImportController(ledgerInfoDTO, pointDtos.Where(p => p.Template != null).ToList(), dto)) && dto.DetectionTargetList != null)
                {
                    if (this.pointTemplate == null)
                    {
                        this.pointTemplate = new PointTemplateDTO();
                    }

                    var irSize = this.adapterController.GetIRSize();
                    // Targets are rescaled from the source template's width and height to this
                    // image's IR size, and the template takes that size so its stored dimensions
                    // match the coordinates.
                    this.pointTemplate.DetectionTargetList = this.ConvertTargetSize(dto.DetectionTargetList, new System.Drawing.Size(dto.Width, dto.Height), irSize);
                    this.pointTemplate.Width = irSize.Width;
                    this.pointTemplate.Height = irSize.Height;

                    this.view.TargetList = this.ConvertPointTargetVO(pointTemplate.DetectionTargetList);
                    // Every existing marker is removed first so that only the imported,
                    // non-deleted targets are drawn.
                    foreach (var item in this.adapterController.GetMarkerList())
                    {
                        this.adapterController.RemoveMarker(item.Name);
                    }

                    foreach (var item in this.view.TargetList.Where(p => !p.IsDeleted))
                    {
                        var newMarker = new PelriBex.Navitir.Controller.VO.IR.MarkerRectangle(item.Name, item.EmissivityValue, item.AreaSize);
                        this.adapterController.AddRectangleMarker(newMarker);
                    }
                    // Marks the batch as changed so Save persists it instead of just closing.
                    isChange = true;
                }
            }
        }

        public override void Save()
        {
            if (!Check())
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveOneTarget"));
                stopClose = true;
                return;
            }
            // A cancelled overwrite prompt stops the save with no message; after No, pointDtos has
            // already been reduced when saving continues.
            if (!CheckPointHasTemplate())
            {
                return;
            }
            this.CheckMovePointTarget();

            // With no changes the form simply closes.
            if (isChange)
            {
                if (this.pointTemplate != null)
                {
                    // Each live template target is synced from the view entry of the same name;
                    // the view must hold a non-deleted entry for every such name, since Find would
                    // otherwise return null.
                    foreach (var item in this.pointTemplate.DetectionTargetList.Where(p => !p.IsDeleted))
                    {
                        var target = this.view.TargetList.Find(p => p.Name == item.Name && !p.IsDeleted);

                        if (target.AreaSize.X == item.X
                            && target.AreaSize.Y == item.Y
                            && target.AreaSize.Width == item.Width
                            && target.AreaSize.Height == item.Height)
                        {
                            continue;
                        }
                        else
                        {
                            item.X = target.AreaSize.X;
                            item.Y = target.AreaSize.Y;
                            item.Width = target.AreaSize.Width;
                            item.Height = target.AreaSize.Height;
                            // Changed rectangles are pushed to the adapter so its markers match
                            // the template before the adapter saves.
                            this.adapterController.UpdateMarker(new PelriBex.Navitir.Controller.VO.IR.MarkerRectangle(item.Name
                                , item.Emissivity, target.AreaSize));
                        }
                    }
                }

                this.adapterController.Save();
                var request = new NORVAVAN.PdmIR.Application.Ledger.Request.SavePointTemplateRequest();
                request.DCFilePath = this.adapterController.SaveDCImage("");
                request.InspectionTargetList = this.ConvertTargetDTO(this.view.TargetList);
                request.IRSize = this.adapterController.GetIRSize();
                request.IRFilePath = this.saveFilePath;
                request.TemplateState = TemplateState.BatchTemplate;

                // An empty or whitespace image path counts as a failed save and stops before the
                // service is called.
                if (string.IsNullOrWhiteSpace(request.DCFilePath))
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResIRSaveFail"));//红外数据保存失败！
                    return;
                }

                var pointIDs = new List<PointID>();
                // Every point still in the batch receives the same request.
                pointDtos.ForEach(a => { pointIDs.Add(new PointID(a.ID)); });
                var result = this.savePointTemplateService.Save(this.ledgerInfoDTO, pointIDs, request);
                if (result.IsSuccess)
                {
                    foreach (var item in result.Data)
                    {
                        // Results are matched by ID against the ledger's own point list, which
                        // receives the new file path, time and template; IDs not found there are
                        // skipped.
                        var point = ledgerInfoDTO.InspectionPointList.Find(a => string.Equals(a.ID, item.ID));
                        if (point != null)
                        {
                            point.DatFilePath = item.DatFilePath;
                            point.UpdateTime = item.UpdateTime;
                            point.Template = item.Template;
                        }
                    }
                }
                else
                {
                    this.view.ShowMessage(result.Message);
                    return;
                }
                // isChange is cleared only after a successful service call; every failure above
                // returns with it still set.
                isChange = false;
                this.view.SaveSuccessed();
            }
            else
            {
                this.view.CloseForm();
            }
        }

        protected override TemplateState GetTemplateState()
        {
            return TemplateState.BatchTemplate;
        }

        /// <summary>
        /// Counts points with a valid template and asks once about overwriting them: Yes keeps all,
        /// No drops those points and continues, any other answer cancels. E.g. 5 points with 2
        /// templated produce a prompt starting "2", and No leaves 3 points; if all points are
        /// templated, No leaves the list empty.
        /// </summary>
        private bool CheckPointHasTemplate()
        {
            var needCover = new List<string>();
            foreach (var point in pointDtos)
            {
                if (point.IsTemplateValid)
                {
                    needCover.Add(point.ID);
                }
            }
            if (needCover.Count > 0)
            {
                var result = view.AskYesNoCancel(needCover.Count.ToString() + LanguageUtil.GetLanguageStr("ResCoverPoint"));
                if (result == EnumAsk.Yes)
                {
                    return true;
                }
                else if (result == EnumAsk.No)
                {
                    foreach (var pointID in needCover)
                    {
                        this.pointDtos.RemoveAll(p => p.ID == pointID);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
