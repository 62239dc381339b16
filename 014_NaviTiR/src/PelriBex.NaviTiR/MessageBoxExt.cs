/*
 * Shows a WPF MessageBox chosen through the application's own button and icon enums, then maps the
 * WPF result back to the application's MessageBoxResult. Callers therefore never handle
 * System.Windows message box types. The overload without an owner passes null, which shows the box
 * with no owner window.
 */
using System.Windows;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class MessageBoxExt
    {
        /// <summary>
        /// 显示消息框
        /// </summary>
        public static Base.MessageBoxResult ShowMessage(string message, string caption, MessageBoxButtonType buttonType, MessageBoxIconType iconType)
        {
            return ShowMessage(null, message, caption, buttonType, iconType);
        }

        /// <summary>
        /// 显示消息框，owner为空时不指定所有者
        /// </summary>
        public static Base.MessageBoxResult ShowMessage(Window owner, string message, string caption, MessageBoxButtonType buttonType, MessageBoxIconType iconType)
        {
            // Any button type other than OKCancel, YesNo or YesNoCancel falls back to a single OK
            // button.
            MessageBoxButton button = buttonType == MessageBoxButtonType.OKCancel ? MessageBoxButton.OKCancel
                : buttonType == MessageBoxButtonType.YesNo ? MessageBoxButton.YesNo
                : buttonType == MessageBoxButtonType.YesNoCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.OK;
            // Any icon type other than Question, Warning or Error becomes Information.
            MessageBoxImage image = iconType == MessageBoxIconType.Question ? MessageBoxImage.Question
                : iconType == MessageBoxIconType.Warning ? MessageBoxImage.Warning
                : iconType == MessageBoxIconType.Error ? MessageBoxImage.Error : MessageBoxImage.Information;
            System.Windows.MessageBoxResult result = owner == null
                ? MessageBox.Show(message, caption, button, image)
                : MessageBox.Show(owner, message, caption, button, image);
            switch (result)
            {
                case System.Windows.MessageBoxResult.OK:
                    return Base.MessageBoxResult.OK;
                case System.Windows.MessageBoxResult.Yes:
                    return Base.MessageBoxResult.Yes;
                case System.Windows.MessageBoxResult.No:
                    return Base.MessageBoxResult.No;
                // Cancel, None and any other WPF result all map to Cancel.
                default:
                    return Base.MessageBoxResult.Cancel;
            }
        }
    }
}
