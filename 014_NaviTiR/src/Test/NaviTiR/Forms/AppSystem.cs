using PelriBex.Navitir.Controller.Types;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows;

namespace PelriBex.NaviTiR
{
    public static class AppSystem
    {
        public static void Close()
        {
            try
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch { }
        }

        public static CloseAction CloseAction
        {
            get
            {
                switch (CloseType)
                {
                    case SystemCloseType.CLOSE:
                        return CloseAction.CLOSE;

                    case SystemCloseType.RESTART:
                        return CloseAction.RESTART;

                    case SystemCloseType.RESTART_SERVER:
                        return CloseAction.RESTART_SERVER;

                    default:
                        return CloseAction.CLOSE;
                }
            }
            set
            {
                SystemCloseType closeType = SystemCloseType.CLOSE;
                switch (value)
                {
                    case CloseAction.RESTART:
                        closeType = SystemCloseType.RESTART;
                        break;

                    case CloseAction.RESTART_SERVER:
                        closeType = SystemCloseType.RESTART_SERVER;
                        break;
                }
                new SystemSettings().SetSystemCloseType(closeType);
            }
        }

        public static SystemCloseType CloseType
        {
            get
            {
                return new SystemSettings().GetSystemCloseType();
            }
        }
    }
}
