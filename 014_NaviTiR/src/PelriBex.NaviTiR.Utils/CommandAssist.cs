/*
 * Attached properties that bind a named event on an element to an ICommand. Setting Event looks
 * for a CLR event of that name on the element's runtime type and attaches OnEvent to it. When
 * there is no such event, it waits for the element's Loaded and then listens for every registered
 * routed event with that name. OnEvent reads Command and CommandParameter from the sender each
 * time the event fires, so the properties may be set in any order.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.Utils
{
    /// <summary>
    /// 事件转命令：元素的Event事件发生时执行Command（参数CommandParameter），
    /// XAML中如 u:CommandAssist.Event="Loaded" u:CommandAssist.Command="{Binding LoadCommand}"；
    /// 元素本身没有该事件时，按名称监听从子元素冒泡上来的路由事件
    /// </summary>
    public static class CommandAssist
    {
        public static readonly DependencyProperty EventProperty = DependencyProperty.RegisterAttached("Event", typeof(string), typeof(CommandAssist), new PropertyMetadata(null, OnEventChanged));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CommandAssist));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(CommandAssist));

        public static string GetEvent(DependencyObject obj) { return (string)obj.GetValue(EventProperty); }

        public static void SetEvent(DependencyObject obj, string value) { obj.SetValue(EventProperty, value); }

        public static ICommand GetCommand(DependencyObject obj) { return (ICommand)obj.GetValue(CommandProperty); }

        public static void SetCommand(DependencyObject obj, ICommand value) { obj.SetValue(CommandProperty, value); }

        public static object GetCommandParameter(DependencyObject obj) { return obj.GetValue(CommandParameterProperty); }

        public static void SetCommandParameter(DependencyObject obj, object value) { obj.SetValue(CommandParameterProperty, value); }

        private static void OnEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string name = (string)e.NewValue;
            // GetEvent finds public events on the element's runtime type, for example "Loaded" on
            // a Button.
            EventInfo eventInfo = d.GetType().GetEvent(name);
            if (eventInfo == null)
            {
                //子元素的类型此时可能尚未加载，其路由事件在Loaded时才能按名称找到
                FrameworkElement element = (FrameworkElement)d;
                // d must be a FrameworkElement here; any other DependencyObject fails the cast
                // above with InvalidCastException.
                RoutedEventHandler loaded = null;
                loaded = (sender, args) =>
                {
                    // The handler unsubscribes itself first, so the routed handlers are added only
                    // once even if Loaded fires again.
                    element.Loaded -= loaded;
                    // Every routed event with a matching Name is used, because several owner types
                    // can register the same name. Handlers added on the element also receive those
                    // events when they are routed up from descendants.
                    foreach (RoutedEvent routedEvent in Array.FindAll(EventManager.GetRoutedEvents(), r => r.Name == name))
                    {
                        element.AddHandler(routedEvent, new RoutedEventHandler(OnEvent));
                    }
                };
                element.Loaded += loaded;
                return;
            }
            // OnEvent's (object, EventArgs) signature can bind to event handler types with more
            // specific argument types through parameter contravariance, which CreateDelegate
            // allows.
            MethodInfo handler = typeof(CommandAssist).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Static);
            eventInfo.AddEventHandler(d, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler));
        }

        private static void OnEvent(object sender, EventArgs e)
        {
            DependencyObject d = (DependencyObject)sender;
            ICommand command = GetCommand(d);
            object parameter = GetCommandParameter(d);
            // When the command is null or CanExecute returns false, the event is ignored without
            // any error.
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
