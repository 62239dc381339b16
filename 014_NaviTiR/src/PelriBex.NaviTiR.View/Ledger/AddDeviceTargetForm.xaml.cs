/*
 * Code-behind for the add-target dialog, whose data comes from an AddDeviceTargetViewModel built
 * from the controller. Its only other logic moves keyboard focus to the text box that belongs to a
 * check box the user is about to tick.
 */
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Ledger;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddDeviceTargetForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddDeviceTargetForm : BaseCustomWindow
    {
        public AddDeviceTargetForm(TestPointTemplateTargetBaseController controller)
        {
            this.InitializeComponent();
            this.DataContext = new AddDeviceTargetViewModel(this, controller);
        }

        private void CCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CCheckBox c = sender as CCheckBox;
            // The preview event fires before the click toggles the box, so an unchecked box here
            // is one being checked; a click that unchecks a box moves no focus.
            if (c != null && !c.Checked)
            {
                // Boxes are told apart by their caption, compared against the localized resource
                // strings, so a caption must match its resource text for the focus jump to happen.
                if (c.Content == LanguageUtil.GetLanguageStr("ResAttention"))
                {
                    // Focus is posted at Background priority so it runs after the click's own
                    // input handling, which would otherwise leave focus on the check box.
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => 
                       {
                           Keyboard.Focus(tbAttention);
                       }));
                }
                if (c.Content == LanguageUtil.GetLanguageStr("ResGeneralDefect"))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Keyboard.Focus(tbGeneralDefect);
                    }));
                }
                if (c.Content == LanguageUtil.GetLanguageStr("ResSevere"))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Keyboard.Focus(tbSevere);
                    }));
                }
                if (c.Content == LanguageUtil.GetLanguageStr("ResCritical"))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Keyboard.Focus(tbCritical);
                    }));
                }
                // The box captioned by ResStart sends focus to tbEmi.
                if (c.Content == LanguageUtil.GetLanguageStr("ResStart"))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        Keyboard.Focus(tbEmi);
                    }));
                }
            }
        }

    }
}
