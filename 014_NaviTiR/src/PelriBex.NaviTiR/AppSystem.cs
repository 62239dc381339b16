using PelriBex.Navitir.Controller.Types;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// Static helpers that shut the application down and translate the stored close behaviour
    /// between the settings enum SystemCloseType and the controller enum CloseAction. Nothing is
    /// cached: every read or write creates a new SystemSettings.
    /// </summary>
    public static class AppSystem
    {
        public static void Close()
        {
            try
            {
                // Stops the system before killing the process. Any exception from either step is
                // caught and ignored, so Close never throws.
                App.StopSystem();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch { }
        }

        public static CloseAction CloseAction
        {
            get
            {
                // Each setting maps to the action of the same name, and an unknown value falls
                // back to Close.
                switch (CloseType)
                {
                    case SystemCloseType.Close:
                        return CloseAction.Close;

                    case SystemCloseType.Hide:
                        return CloseAction.Hide;

                    case SystemCloseType.API:
                        return CloseAction.API;

                    default:
                        return CloseAction.Close;
                }
            }
            set
            {
                // Starts at Close, so CloseAction.Close and any value other than Hide or API are
                // stored as Close. Setting Hide stores Hide, and the getter then returns Hide.
                SystemCloseType closeType = SystemCloseType.Close;
                switch (value)
                {
                    case CloseAction.Hide:
                        closeType = SystemCloseType.Hide;
                        break;

                    case CloseAction.API:
                        closeType = SystemCloseType.API;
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
