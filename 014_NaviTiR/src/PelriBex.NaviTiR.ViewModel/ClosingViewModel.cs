/*
 * Drives the close prompt that lets the user either exit the application or hide it to the tray.
 * LoadCommand preselects one choice from AppSystem.CloseType; MinToTrayCommand and ExitAppCommand
 * switch between the choices, and each command keeps the two flags opposite. ExitCommand saves the
 * choice as AppSystem.CloseAction and then either closes the application or closes the dialog with
 * a true result, while CancleCommand closes it without a result. BindView must be called before
 * ExitCommand or CancleCommand runs, as both use the bound notice.
 */
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel
{
    public class ClosingViewModel : BaseViewModel
    {

        private IClosingNotice viewNotice;

        public void BindView(IClosingNotice closingNotice)
        {
            this.viewNotice = closingNotice;
        }

        public bool minToTray;

        public bool MinToTray
        {
            get { return minToTray; }
            set
            {
                minToTray = value;
                OnPropertyChanged("MinToTray");
            }
        }

        public bool exitApp;

        public bool ExitApp
        {
            get { return exitApp; }
            set
            {
                exitApp = value;
                OnPropertyChanged("ExitApp");
            }
        }


        /// <summary>
        /// Any CloseType other than Close, whatever its value, falls into the tray branch.
        /// </summary>
        public System.Windows.Input.ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        if (AppSystem.CloseType == SystemCloseType.Close)
                        {
                            ExitApp = true;
                            MinToTray = false;
                        }
                        else
                        {
                            ExitApp = false;
                            MinToTray = true;
                        }
                    });
            }
        }

        /// <summary>
        /// CloseAction is written in both branches before acting, so the choice is recorded whether
        /// the whole app closes or only the dialog does.
        /// </summary>
        public System.Windows.Input.ICommand ExitCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {

                        Navitir.Controller.Types.CloseAction type = Navitir.Controller.Types.CloseAction.Close;
                        if (ExitApp)
                        {
                            type = Navitir.Controller.Types.CloseAction.Close;
                        }
                        else
                        {
                            type = Navitir.Controller.Types.CloseAction.Hide;
                        }

                        AppSystem.CloseAction = type;

                        if (ExitApp)
                        {
                            AppSystem.Close();
                        }
                        else
                        {
                            // IsCancleClose is set before closing so it is already true when the
                            // window's close runs; the exit branch leaves it unchanged.
                            this.IsCancleClose = true;
                            viewNotice.SetDialogResult(true);
                            this.viewNotice.CloseWindow();
                        }
                    });
            }
        }



        public System.Windows.Input.ICommand CancleCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        this.IsCancleClose = true;
                        this.viewNotice.CloseWindow();
                    });
            }
        }

        public System.Windows.Input.ICommand MinToTrayCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {

                        ExitApp = false;
                        MinToTray = true;
                    });
            }
        }

        public System.Windows.Input.ICommand ExitAppCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        ExitApp = true;
                        MinToTray = false;
                    });
            }
        }

        /// <summary>
        /// This class only ever sets it to true, in the hide and cancel paths; nothing here resets
        /// it.
        /// </summary>
        public bool IsCancleClose;

    }
}
