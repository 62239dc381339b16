/*
 * Edits the inspection template of one point in a locally stored ledger. The constructors reload
 * the ledger by ID and pick out the point and its template. LoadData fills the view and opens the
 * template's infrared image. Every target command keeps three collections in step: the template's
 * DetectionTargetList, the view's TargetList, and the markers held by adapterController.
 * CopyTarget snapshots one target into copyTarget and seeds copyFilesName; PasteTarget clones that
 * snapshot at a clamped position under a generated copy name. LoadData does nothing until view is
 * set, and each edit sets isChange.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using PelriBex.XCloud.Infrastructure.Utils;
using System.Windows.Controls;

using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using Microsoft.Win32;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using System.Resources;
using PelriBex.Navitir.Controller.VO;
using PelriBex.Navitir.TypeConverter;

namespace PelriBex.NaviTiR.Controller.Ledger
{
	public class DeviceTemplateLocalController : PointTemplateLocalController
	{
		/// <summary>
		/// When true, LoadData puts the view and the adapter in read-only mode and shows the check
		/// title.
		/// </summary>
		protected bool readOnlyView;
		/// <summary>
		/// Snapshot taken by CopyTarget; PasteTarget reads its fields directly, so a copy must come
		/// first. The view's HasCopy flag mirrors whether it is set.
		/// </summary>
		protected DetectionTargetDTO copyTarget;
		/// <summary>
		/// The first entry is the copied target's name and serves as the base for GetCopyName.
		/// Later entries are names already produced, and the last one sets the next suffix.
		/// </summary>
		private List<string> copyFilesName = new List<string>();
		public DeviceTemplateLocalController(LedgerDTO ledgerInfoDTO, InspectionPointDTO pointDTO)
			: base(ledgerInfoDTO, pointDTO)
		{
			// The passed ledger is used only for its ID. The working ledger is reloaded from the
			// local query service, and the point and template are found in it by ID, so edits
			// apply to that reloaded object.
			this.ledgerInfoDTO = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerInfoDTO.ID)).Data;
			this.pointDTO = this.ledgerInfoDTO.InspectionPointList.Find(p => p.ID == pointDTO.ID);
			this.pointTemplate = this.pointDTO.Template;
			savePointTemplateService = new SavePointTemplateService();
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="ledgerInfoDTO">档案信息</param>
		public DeviceTemplateLocalController(LedgerDTO ledgerInfoDTO, InspectionPointDTO pointDTO,bool readOnlyView)
			: base(ledgerInfoDTO, pointDTO)
		{
			// Same reload as the two-argument constructor, plus the read-only flag.
			this.ledgerInfoDTO = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerInfoDTO.ID)).Data;
			this.pointDTO = this.ledgerInfoDTO.InspectionPointList.Find(p => p.ID == pointDTO.ID);
			this.pointTemplate = this.pointDTO.Template;
			savePointTemplateService = new SavePointTemplateService();
			this.readOnlyView = readOnlyView;
		}

		/// <summary>
		/// 加载数据
		/// </summary>
		public override void LoadData()
		{
			// Nothing to fill until a view is bound.
			if(view == null) return;
			view.ReadOnly = readOnlyView;
			view.IsOpened = false;
			LoadTestPointData();
			LoadTestPointTemplateData();
			adapterController.SetViewReadOnly(readOnlyView);
			if(pointTemplate != null)
			{
				// saveFilePath is taken from the adapter only when the image opened.
				if(OpenFile(pointTemplate.IRPath))
				{
					saveFilePath = irFileAdapter.GetFileName();
				}
				var tempView = view as IDeviceTemplateLocalViewModel;
				if(tempView != null)
				{
					// Batch mode is shown for every template state other than Template.
					tempView.IsBatch = pointTemplate.State == TemplateState.Template ? false : true;
				}
			}
			// Title precedence: read-only check first, then accurate template, otherwise edit.
			if(readOnlyView)
			{
				view.TitleContent = LanguageUtil.GetLanguageStr("ResCheckModule");
				return;
			}
			if(pointTemplate != null && pointTemplate.State == TemplateState.Template)
			{
				view.TitleContent = LanguageUtil.GetLanguageStr("ResAccurateModule");
				return;
			}
			view.TitleContent = LanguageUtil.GetLanguageStr("ResEditModule");
		}


		/// <summary>
		/// 删除目标
		/// </summary>
		public override void DeleteTarget()
		{
			if(!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResRemoveTarget").Replace("{0}" ,view.SelectedPointTarget.Name)))
			{
				return;
			}

			// Deleting the copied target also drops the snapshot, and HasCopy is updated to match
			// below.
			if(copyTarget != null && copyTarget.Name == view.SelectedPointTarget.Name)
			{
				copyTarget = null;
			}

			adapterController.RemoveMarker(view.SelectedPointTarget.Name);
			// Targets are soft-deleted by flag. The match skips entries already flagged, so a name
			// reused after a deletion reaches the live entry.
			pointTemplate.DetectionTargetList.Find(p => p.Name == view.SelectedPointTarget.Name && !p.IsDeleted).IsDeleted = true;
			view.TargetList.Find(p => p.Name == view.SelectedPointTarget.Name && !p.IsDeleted).IsDeleted = true;
			view.RefreshTargetGridSelect();
			isChange = true;
			var tempView = view as IDeviceTemplateLocalViewModel;
			if(tempView != null)
			{
				tempView.HasCopy = copyTarget != null;
			}
		}

		/// <summary>
		/// 执行事件
		/// </summary>
		public override void DeleteAllTarget()
		{
			if(view.TargetList == null || view.TargetList.Count == 0)
			{
				view.ShowInfoMessage(LanguageUtil.GetLanguageStr("ResNoDetectTarget"));
				return;
			}
			if(!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResDeleteAllTarget")))
			{
				return;
			}
			// Markers are removed by name before the lists are replaced, because the new empty
			// lists no longer carry those names.
			foreach(var item in view.TargetList)
			{
				adapterController.RemoveMarker(item.Name);
			}

			// Unlike single deletion, both lists are replaced outright rather than flagged.
			pointTemplate.DetectionTargetList = new List<DetectionTargetDTO>();
			view.TargetList = new List<PointTargetVO>();
			view.RefreshTargetGridSelect();
			isChange = true;
			copyTarget = null;
			var tempView = view as IDeviceTemplateLocalViewModel;
			if(tempView != null)
			{
				tempView.HasCopy = false;
			}
		}

		/// <summary>
		/// 执行事件
		/// </summary>
		public override void CopyTarget()
		{
			var selectTarget = view.SelectedPointTarget;
			// Position and rules come from the template entry, but the size comes from the view
			// item's AreaSize.
			var detectionTarget = pointTemplate.DetectionTargetList.Find(p => p.Name == selectTarget.Name);
			var pointTarget = view.TargetList.Find(p => p.Name == selectTarget.Name);
			copyTarget = new DetectionTargetDTO();
			copyTarget.Id = detectionTarget.Id;
			copyTarget.Emissivity = detectionTarget.Emissivity;
			copyTarget.IndependentEnable = detectionTarget.IndependentEnable;
			copyTarget.Name = detectionTarget.Name;
			copyTarget.X = detectionTarget.X;
			copyTarget.Y = detectionTarget.Y;
			copyTarget.Height = (float)pointTarget.AreaSize.Height;
			copyTarget.Width = (float)pointTarget.AreaSize.Width;
			copyTarget.DefectRuleList = detectionTarget.DefectRuleList;

			// Copying a name not yet in the history resets the history to just that name. Copying
			// the same target again keeps earlier paste names, so the suffixes keep counting.
			if(!copyFilesName.Contains(copyTarget.Name))
			{
				copyFilesName = new List<string>();
				copyFilesName.Add(copyTarget.Name);
			}
			var tempView = view as IDeviceTemplateLocalViewModel;
			if(tempView != null)
			{
				tempView.HasCopy = true;
			}
		}

		/// <summary>
		/// 粘贴事件
		/// </summary>
		/// <param name="x">x坐标</param>
		/// <param name="y">y坐标</param>
		public override void PasteTarget(int x, int y)
		{
			// The paste point is treated as the box centre; GetCorrectPosition turns it into a
			// top-left corner kept inside the image.
			Point tempPoint = GetCorrectPosition(x, y, (int)copyTarget.Width, (int)copyTarget.Height);
			DetectionTargetDTO detectionTarget = new DetectionTargetDTO();
			detectionTarget.Id = copyTarget.Id;
			detectionTarget.Emissivity = copyTarget.Emissivity;
			detectionTarget.IndependentEnable = copyTarget.IndependentEnable;
			detectionTarget.Height = copyTarget.Height;
			detectionTarget.Width = copyTarget.Width;
			detectionTarget.DefectRuleList = copyTarget.DefectRuleList;

			// Only Name, X and Y are new; the other fields, including Id, come from the snapshot.
			detectionTarget.Name = GetCopyName();
			detectionTarget.X = (float)tempPoint.X;
			detectionTarget.Y = (float)tempPoint.Y;

			pointTemplate.DetectionTargetList.Add(detectionTarget);
			var pointTarget = ConvertPointTargetVO(detectionTarget);
			view.TargetList.Add(pointTarget);
			var rectMarker = new MarkerRectangle(pointTarget.Name, pointTarget.EmissivityValue, pointTarget.AreaSize);

			if(adapterController.AddRectangleMarker(rectMarker))
			{
				if(pointTarget.EmissivityEnable)
				{
					adapterController.UpdateMarker(rectMarker);
				}
				view.SelectedPointTarget = pointTarget;
				view.RefreshTargetGridSelect();
				isChange = true;
				// Only successful pastes record their name, so the next GetCopyName counts on from
				// it.
				copyFilesName.Add(detectionTarget.Name);
			}
			else
			{
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResTargetSaveFail"));
			}
		}
		/// <summary>
		/// 导出红外图谱
		/// </summary>
		public override void Export()
		{
			if(pointDTO.Template == null)
			{
				view.ShowInfoMessage(LanguageUtil.GetLanguageStr("ResExportError").Replace("{0}",LanguageUtil.GetLanguageStr("ResInspectPointNoHaveModule")));
				return;
			}

			string sourceFilePath = pointDTO.Template.IRPath;
			string location = this.ledgerInfoDTO.LocationList.Find(p=>p.ID == pointDTO.LocationID).Name;
			string device  = this.ledgerInfoDTO.DeviceList.Find(p=>p.ID == pointDTO.DeviceID).Name;
			// The name joins location, device and point name with a local yyyyMMddHHmmss timestamp
			// and a .jpg extension.
			string fileName = location + device + pointDTO.GetPointName() + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
			SaveFileDialog SfileDlg = new SaveFileDialog();
			SfileDlg.Title = LanguageUtil.GetLanguageStr("ResSelectFileSave");
			SfileDlg.FileName = fileName;
			
			SfileDlg.Filter = "(*.jpg)|*.jpg";
			SfileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if(SfileDlg.ShowDialog() == true)
			{
				string saveFilePath = SfileDlg.FileName;
				if(string.IsNullOrEmpty(saveFilePath))
					return;
				// Copies the template's image file unchanged, overwriting any file at the path
				// chosen in the dialog.
				File.Copy(sourceFilePath, saveFilePath,true);
				view.ShowInfoMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
			}
		}
		/// <summary>
		/// 精确模板
		/// </summary>
		public override void AccurateTemplate()
		{

			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = false;
			openFileDialog.Title = LanguageUtil.GetLanguageStr("ResSelectIRFile");
			openFileDialog.Filter = LanguageUtil.GetLanguageStr("ResAllFile") + "(*.jpg)|*.jpg";
			if(openFileDialog.ShowDialog() == true)
			{
				// The state is switched to Template before SetFile and restored if SetFile returns
				// false, so SetFile runs with the new state.
				var origState = this.pointTemplate.State;
				this.pointTemplate.State = TemplateState.Template;
				if(SetFile(openFileDialog.FileName))
				{
					var tempView = view as IDeviceTemplateLocalViewModel;
					if(tempView != null)
					{
						LoadTestPointData();
						tempView.IsBatch = false;
					}
				}
				else
				{
					this.pointTemplate.State = origState;
				}
			}
		}

		/// <summary>
		/// 获取拷贝名称
		/// </summary>
		/// <returns>名称</returns>
		private string GetCopyName()
		{
			string copyName;

			// The base name is the copied target's name.
			string location = copyFilesName[0];

			string lastDetectTargetName = copyFilesName[copyFilesName.Count - 1];

			// With C as the ResCopyFile text: copying A gives the list [A], and the first paste
			// makes A-C. Splitting A-C on -C leaves an empty suffix, so the next paste makes A-C1.
			// A-C1 leaves 1, so the one after makes A-C2.
			if(lastDetectTargetName.Contains("-" + LanguageUtil.GetLanguageStr("ResCopyFile")))
			{
				string[] result = lastDetectTargetName.Split(new string[] { "-" + LanguageUtil.GetLanguageStr("ResCopyFile") }, StringSplitOptions.None);

				string suffix = result[result.Length - 1].ToString();
				if(string.IsNullOrEmpty(suffix))
				{
					copyName = location + "-" + LanguageUtil.GetLanguageStr("ResCopyFile") + 1;
				}
				else
				{
					// The text after the last marker is parsed as the counter and incremented.
					int index = int.Parse(suffix);
					copyName = location + "-" + LanguageUtil.GetLanguageStr("ResCopyFile") + (++index);
				}
			}
			else
			{
				copyName = location + "-" + LanguageUtil.GetLanguageStr("ResCopyFile");
			}

			//名字重复，递归生成新名称
			if(this.view.TargetList.Any(p => p.Name == copyName))
			{
				copyFilesName.Add(copyName);
				return GetCopyName();
			}

			//返回正确的名字
			return copyName;
		}

		/// <summary>
		/// 获取正确的点坐标
		/// </summary>
		/// <param name="x">x坐标</param>
		/// <param name="y">y坐标</param>
		/// <param name="width">宽度</param>
		/// <param name="height">高度</param>
		/// <returns>点坐标</returns>
		private Point GetCorrectPosition(int x, int y, int width, int height)
		{
			var irsize = this.adapterController.GetIRSize();
			// Corners of a width×height box centred on (x, y), using integer halves.
			int tempX = x - width / 2;
			int tempY = y - height / 2;
			int tempX1 = x + width / 2;
			int tempY1 = y - height / 2;
			int tempX2 = x - width / 2;
			int tempY2 = y + height / 2;
			int tempX3 = x + width / 2;
			int tempY3 = y + height / 2;


			// Left and top overflow clamp to 0. Right and bottom checks come later and win,
			// placing the box flush with the far edge. Example: image width 640, box width 100, x
			// = 620 gives left 570 and right 670; 670 exceeds 640, so tempX becomes 540.
			if(tempX < 0 || tempX2 < 0)
			{
				tempX = 0;
			}
			if(tempY < 0 || tempY1 < 0)
			{
				tempY = 0;
			}
			if(tempX1 > irsize.Width || tempX3 > irsize.Width)
			{
				tempX = irsize.Width - width;
			}
			if(tempY2 > irsize.Height || tempY3 > irsize.Height)
			{
				tempY = irsize.Height - height;
			}

			return new Point(tempX, tempY);
		}

	}
}
