/*
 * Applies one point template to many inspection points at once. LoadData casts the view to
 * IPointDetailBulkViewModel and fills it with one row per point. Save validates and asks whether
 * to overwrite points that already have a template. It then saves the IR file and the visible
 * image once and calls savePointTemplateService for each remaining row, copying each result back
 * into the ledger's inspection points. The view must implement the bulk interface, because the
 * bulk view is used without a null check.
 */
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class PointTemplateBulkLocalController : PointTemplateLocalController
    {
        protected List<InspectionPointDTO> pointDtos;
        protected IPointDetailBulkViewModel bulkView;


        public PointTemplateBulkLocalController(LedgerDTO ledgerInfoDTO, List<InspectionPointDTO> points)
            : base(ledgerInfoDTO, points[0])
        {
            this.ledgerInfoDTO = ledgerInfoDTO;
            this.pointDtos = points;
            // pointDTO and pointTemplate are cleared after the base constructor has run, so this
            // controller does not act on the first point alone.
            this.pointDTO = null;
            this.pointTemplate = null;
        }

        public override void LoadData()
        {
            view.TitleContent = LanguageUtil.GetLanguageStr("ResDeviceCreateTemplate");
            // Must run before LoadTestPointListData, which writes the rows through bulkView.
            bulkView = view as IPointDetailBulkViewModel;
            LoadTestPointListData();
            base.LoadData();
        }

        protected void LoadTestPointListData()
        {
            List<LedgerTestPointVO> ledgerTestPointVOs = new List<LedgerTestPointVO>();

            foreach (InspectionPointDTO inspetionPoint in pointDtos)
            {
                LedgerTestPointVO point = new LedgerTestPointVO();
                // Every point's LocationID and DeviceID must exist in the ledger; otherwise Find
                // returns null and reading Name throws.
                point.BayName = ledgerInfoDTO.LocationList.Find(p => p.ID == inspetionPoint.LocationID).Name;


                DeviceDTO parentDevice = ledgerInfoDTO.DeviceList.Find(p => p.ID == inspetionPoint.DeviceID);

                point.DeviceName = parentDevice.Name;
                point.DeviceNo = parentDevice.DeviceNo;
                point.TestPointID = inspetionPoint.ID;
                point.Name = inspetionPoint.GetPointName(); ;
                point.Part = inspetionPoint.Part;
                point.Phase = inspetionPoint.Phase;
                point.IsTemplateValid = inspetionPoint.IsTemplateValid;

                ledgerTestPointVOs.Add(point);
            }

            bulkView.TestPointList = ledgerTestPointVOs;
        }


        public override void DeletePoint()
        {
            // The last remaining row cannot be removed, so at least one point is always left to
            // save.
            if (bulkView.TestPointList.Count == 1)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveOnePoint"));
                return;
            }

            if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResSureRemovePoint") + view.TestPoint.Name + "?"))
            {
                return;
            }

            // Only the displayed rows change; pointDtos keeps every original point.
            List<LedgerTestPointVO> pointList = bulkView.TestPointList.FindAll(p => p.TestPointID != view.TestPoint.TestPointID);
            bulkView.TestPointList = pointList;
        }

        //检查是否有测温点模板覆盖
        private bool CheckPointHasTemplate()
        {
            // Collects the IDs of points that already hold a valid template. With 3 such points,
            // the prompt begins with "3" followed by the ResCoverPoint text.
            List<string> pointIDList = new List<string>();

            foreach (InspectionPointDTO item in pointDtos)
            {
                if (item.IsTemplateValid)
                {
                    pointIDList.Add(item.ID);
                }
            }

            if (pointIDList.Count > 0)
            {
                EnumAsk ask = view.AskYesNoCancel(pointIDList.Count.ToString() + LanguageUtil.GetLanguageStr("ResCoverPoint"));
                // Yes keeps all rows so existing templates are overwritten. No drops those rows so
                // only points without a template get one. Cancel returns false and Save stops.
                if (ask == EnumAsk.Yes)
                {
                    //覆盖已有模板
                    return true;
                }
                else if (ask == EnumAsk.No)
                {
                    //不覆盖已有模板
                    foreach (string pointID in pointIDList)
                    {
                        bulkView.TestPointList.RemoveAll(p => p.TestPointID == pointID);
                    }
                    return true;
                }
                //取消
                return false;
            }
            return true;
        }

        public override void Save()
        {
            // On a failed check, stopClose is set before returning.
            if (!Check())
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveOneTarget"));
                stopClose = true;
                return;
            }

            if (!CheckPointHasTemplate()) { return; }

            CheckMovePointTarget();

            // When nothing changed, the form is simply closed without saving.
            if (isChange)
            {
                if (pointTemplate != null)
                {
                    foreach (DetectionTargetDTO target in pointTemplate.DetectionTargetList)
                    {
                        // Each template target is matched to a view target by name. Only
                        // rectangles that moved are copied back and sent to the adapter with
                        // UpdateMarker; a name missing from the view would make vo null.
                        PointTargetVO vo = view.TargetList.Find(p => p.Name == target.Name);
                        if (vo.AreaSize.X == target.X && vo.AreaSize.Y == target.Y && vo.AreaSize.Width == target.Width && vo.AreaSize.Height == target.Height)
                            continue;

                        target.X = vo.AreaSize.X;
                        target.Y = vo.AreaSize.Y;
                        target.Width = vo.AreaSize.Width;
                        target.Height = vo.AreaSize.Height;

                        adapterController.UpdateMarker(new MarkerRectangle(target.Name, target.Emissivity, vo.AreaSize));
                    }
                }

                // The adapter is saved once, and the same IR file path and visible-image file are
                // reused in the request for every point.
                adapterController.Save();



                SavePointTemplateRequest templateRequest = new SavePointTemplateRequest();
                templateRequest.DCFilePath = adapterController.SaveDCImage();
                templateRequest.InspectionTargetList = ConvertTargetDTO(view.TargetList);
                templateRequest.IRSize = adapterController.GetIRSize();
                templateRequest.IRFilePath = saveFilePath;
                // Marks every template written by this loop as a batch template.
                templateRequest.TemplateState = TemplateState.BatchTemplate;

                if (string.IsNullOrWhiteSpace(templateRequest.DCFilePath))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResIRSaveFail"));
                    return;
                }

                // The progress bar is only used for 100 or more rows. With 250 rows, after the
                // 50th save the progress is 50 * 100 / 250 = 20.
                if (bulkView.TestPointList.Count >= 100)
                {
                    bulkView.ProgressBegin();
                }

                int count = 0;
                foreach (LedgerTestPointVO point in bulkView.TestPointList)
                {
                    count++;

                    // On success, the ledger's inspection point with the returned ID gets the new
                    // dat file path, update time and template.
                    var result = savePointTemplateService.Save(ledgerInfoDTO, new PointID(point.TestPointID), templateRequest);

                    if (result.IsSuccess)
                    {
                        foreach (InspectionPointDTO inspection in ledgerInfoDTO.InspectionPointList)
                        {
                            if (inspection.ID == result.Data.ID)
                            {
                                inspection.DatFilePath = result.Data.DatFilePath;
                                inspection.UpdateTime = result.Data.UpdateTime;
                                inspection.Template = result.Data.Template;
                            }
                        }

                        if (bulkView.TestPointList.Count >= 100)
                        {
                            bulkView.ProgressUpdate(count * 100 / bulkView.TestPointList.Count);
                        }
                    }
                    else
                    {
                        // The first failure ends the loop: later rows stay unsaved, earlier saves
                        // remain, and isChange stays true so Save can be run again.
                        bulkView.ProgressEnd();
                        view.ShowMessage(result.Message);
                        return;
                    }
                }

                // Cleared only after every row has been saved.
                isChange = false;
                bulkView.ProgressEnd();
                view.SaveSuccessed();
            }
            else
            {
                view.CloseForm();
            }
        }
    }
}
