/*
 * Collects an address typed as four separate parts, checks it, pings it, and then waits for a
 * device at that address to appear. ConnectCommand first requires all four parts to be non-empty,
 * then parses the dot-joined string with IPAddress.TryParse, and only after a successful ping
 * hands Connect to the view's wait form. Connect asks the controller to add the connection, then
 * polls the device detection service once a second for up to 30 tries before reporting success or
 * failure. All messages go through the IBaseNotice passed to the constructor.
 */
using PelriBex.LanguageUtils;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Input;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.NaviTiR.Base;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Threading;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class AddIPViewModel : BaseViewModel
    {
        private IBaseNotice viewNotice;
        private AddIPController controller;

        public AddIPViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // The controller is given this view model when it is created, so it exists before any
            // command runs.
            controller = new AddIPController(this);
        }

        private string begin1;
        public string Begin1
        {
            get { return begin1; }
            set
            {
                this.begin1 = value;
                OnPropertyChanged("Begin1");
            }
        }

        private string begin2;
        public string Begin2
        {
            get { return begin2; }
            set
            {
                this.begin2 = value;
                OnPropertyChanged("Begin2");
            }
        }

        private string begin3;
        public string Begin3
        {
            get { return begin3; }
            set
            {
                this.begin3 = value;
                OnPropertyChanged("Begin3");
            }
        }

        private string begin4;
        public string Begin4
        {
            get { return begin4; }
            set
            {
                this.begin4 = value;
                OnPropertyChanged("Begin4");
            }
        }

        public string IPAddress
        {
            get
            {
                return Begin1 + "." + Begin2 + "." + Begin3 + "." + Begin4;
            }
        }

        /// <summary>
        /// A new command object is built each time this property is read.
        /// </summary>
        public ICommand ConnectCommand => new DelegateCommand((obj) =>
            {
                // Empty parts are checked first, so the user gets the input tip rather than a
                // format error for a half-filled address.
                if (string.IsNullOrEmpty(Begin1) || string.IsNullOrEmpty(Begin2) || string.IsNullOrEmpty(Begin3) || string.IsNullOrEmpty(Begin4))
                {
                    viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResInputIPTip"));
                    return;
                }
                if (System.Net.IPAddress.TryParse(IPAddress, out System.Net.IPAddress addr))
                {
                    // 测试Ping是否可以连接
                    if (TryPing(addr))
                    {
                        viewNotice.ShowWaitForm(Connect, LanguageUtil.GetLanguageStr("ResConnecting"), 230);
                    }
                    else
                    {
                        viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResConnectFailed"));
                    }
                }
                else
                {
                    viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                }
            });

        /// <summary>
        /// Runs inside the wait form. It blocks its thread with Thread.Sleep, so 30 failed checks
        /// take about 30 seconds plus the time of each ExistDevice call. The loop ends early on the
        /// first check that finds the device.
        /// </summary>
        private void Connect()
        {   
            controller.AddConnectIP();
            var loopCount = 30;
            var isSucceed = false;
            while (loopCount > 0)
            {
                // The address is parsed again on every pass from the current four parts;
                // ConnectCommand has already confirmed that it parses.
                System.Net.IPAddress address = System.Net.IPAddress.Parse(IPAddress);
                if (DetectDeviceService.GetInstance().ExistDevice(address))
                {
                    isSucceed = true;
                    break;
                }
                Thread.Sleep(1000);
                loopCount--;
            }
            if (isSucceed)
            {
                viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResConnectionSuccess"));
            } else
            {
                viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResConnectFailed"));
            }
        }

        /// <summary>
        /// Sends one ICMP echo with a 4-byte ASCII payload and returns true only when the reply
        /// status is Success; any other status, including a timeout, gives false.
        /// </summary>
        private bool TryPing(System.Net.IPAddress address)
        {
            // 建立ping对象
            Ping oPingSender = new Ping();
            PingOptions oPingOption = new PingOptions(50, true);
            // 数据及内容
            string sPingData = "test";

            // The timeout is 20 milliseconds, so a host that answers more slowly than that counts
            // as unreachable and Connect is never started.
            var reply = oPingSender.Send(address, 20, Encoding.ASCII.GetBytes(sPingData));
            if (reply.Status == IPStatus.Success)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Closes the window without adding or connecting anything.
        /// </summary>
        public ICommand CancleCommand => new DelegateCommand((obj) =>
        {
            viewNotice.CloseWindow();
        });
    }
}
