/*
 * Runs the software update dialog: it shows the installed and cloud versions, the package size and
 * the change log, and lets the user download and install. The constructor creates the update
 * controller and binds this object to it, so the controller reports back through LoadVersionInfo,
 * ShowMessage, InstallPackage and CloseForm. LoadCommand and UpdateCommand start the controller's
 * LoadData and Update through the window's wait form. Each callback wraps its work in
 * Execute.OnUIThread so bound properties and the window are touched on the UI thread, whichever
 * thread calls it.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.NaviTiR.Controller.OTA;
using PelriBex.Navitir.Controller.VO.Helper;
using PelriBex.Navitir.Controller.ViewModel;
using PelriBex.Navitir.Controller.ViewModel.Helper;
using PelriBex.Navitir.IR;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using PelriBex.NaviTiR.Base;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System;
using System.Diagnostics;
using System.Windows;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    public class OTAViewModel : BaseViewModel, IOTAViewModel
    {

        private OTAController controller;

        private IOTANotice viewNotice;

        public OTAViewModel(IOTANotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new OTAController();
            controller.BindView(this);
        }

        public string ProductVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private string curentVersion;

        public string CurentVersion
        {
            get { return curentVersion; }
            set
            {
                curentVersion = value;
                OnPropertyChanged("CurentVersion");
            }
        }

        private string cloudVersion;

        public string CloudVersion
        {
            get { return cloudVersion; }
            set
            {
                cloudVersion = value;
                OnPropertyChanged("CloudVersion");
            }
        }

        private string size;

        public string Size
        {
            get { return size; }
            set
            {
                size = value;
                OnPropertyChanged("Size");
            }
        }

        private string versionInfo;

        public string VersionInfo
        {
            get { return versionInfo; }
            set
            {
                versionInfo = value;
                OnPropertyChanged("VersionInfo");
            }
        }

        private Visibility updateVisibility;

        public Visibility UpdateVisibility
        {
            get { return updateVisibility; }
            set
            {
                updateVisibility = value;
                OnPropertyChanged("UpdateVisibility");
            }
        }

        private string versionTitle;

        public string VersionTitle
        {
            get { return versionTitle; }
            set
            {
                versionTitle = value;
                OnPropertyChanged("VersionTitle");
            }
        }

        public System.Windows.Input.ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        // The controller method is passed without being called, so the wait form
                        // decides when it runs; the caption comes from the language resources.
                        this.viewNotice.ShowWaitForm(controller.LoadData, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResCheckForUpdateDot"), 230);

                    });
            }
        }

        public System.Windows.Input.ICommand UpdateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        this.viewNotice.ShowWaitForm(controller.Update, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloading"), 230);
                    });
            }
        }

        public void CloseForm()
        {
            Execute.OnUIThread(() =>
                {
                    this.viewNotice.CloseWindow();
                });
        }

        public void InstallPackage(string packageFullPath)
        {
            Execute.OnUIThread(() =>
            {
                // A null or empty path shows a not-found message and leaves the window open.
                if (!string.IsNullOrEmpty(packageFullPath))
                {
                    if (this.viewNotice.ShowQuestion(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResUpgradeCloseApp")
                        , PelriBex.NaviTiR.Base.MessageBoxButtonType.OKCancel) == PelriBex.NaviTiR.Base.MessageBoxResult.OK)
                    {
                        // Starts the downloaded package as a process and then shuts the
                        // application down; on cancel only the dialog closes.
                        Process.Start(packageFullPath);
                        AppSystem.Close();
                    }
                    else
                    {
                        this.viewNotice.CloseWindow();
                    }
                }
                else
                {
                    this.viewNotice.ShowInformation(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNotFindFile"));
                }
            });
        }

        public void LoadVersionInfo(VersionVO versionDto)
        {
            Execute.OnUIThread(() =>
            {
                CloudVersion = versionDto.Version;
                double size = 0;
                // When Size does not parse, the Size property keeps its previous value.
                if (double.TryParse(versionDto.Size, out size))
                {
                    // The parsed double is truncated to whole bytes before conversion, so
                    // 1572864.9 becomes 1572864 and shows as 1.50MB.
                    Size = GetMB((long)size);
                }
                if (versionDto.Version == ProductVersion)
                {
                    UpdateVisibility = Visibility.Collapsed;
                }
                else
                {
                    UpdateVisibility = Visibility.Visible;
                }
                VersionInfo = versionDto.Log;
                VersionTitle = versionDto.Version + " " + PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAddOption");
                CurentVersion = ProductVersion;
            });

        }

        public void ShowMessage(string message)
        {
            Execute.OnUIThread(() =>
            {
                this.viewNotice.ShowInformation(message);
            });
        }

        /// <summary>
        /// Divides bytes by 1024 twice and formats with two decimals in the current culture; for
        /// example 5242880 gives 5.00MB and 0 gives 0.00MB.
        /// </summary>
        private string GetMB(long b)
        {
            double d = b / 1024d / 1024d;
            string chiConvert = String.Format("{0:F}MB", d);
            return chiConvert;
        }
    }
}
