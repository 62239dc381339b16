/*
 * A TextBlock that writes the current time into its Timer string once a second, with the timer
 * running only while the element is loaded.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
     public class TimerTextBlock : TextBlock
    {
        public static DependencyProperty TimerProperty;

        public string Timer
        {
            get
            {
                return (string)GetValue(TimerProperty);
            }
            set
            {
                SetValue(TimerProperty, value);
            }

        }
        static TimerTextBlock()
        {
            FrameworkPropertyMetadata p = new FrameworkPropertyMetadata();
            p.Inherits = true;
            // The default is the time at which the type was initialized, and every instance shares
            // it until its first tick.
            p.DefaultValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            p.AffectsMeasure = true;
            TimerProperty = DependencyProperty.Register("Timer", typeof(string), typeof(TimerTextBlock), p);
        }

        public TimerTextBlock()
        {
            var timer = new System.Timers.Timer();
            // The timer is started here, before Loaded, with its default interval until the next
            // line sets 1000 ms. Loaded and Unloaded then start and stop it.
            timer.Start();
            timer.Interval = 1000;
            timer.Elapsed += Tim_Elapsed;
            Loaded += (s, e) => timer.Start();
            Unloaded += (s, e) => timer.Stop();
        }

        private void Tim_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the property write is marshalled to the UI
            // thread. Any exception from Invoke or the write is discarded.
            try { this.Dispatcher.Invoke(new Action(() => { this.Timer = this.GetNowTime(); })); }
            catch
            { }
        }

        /// <summary>
        /// Only the exact culture name zh-CN gets the format with 年 and 月 separators. Every other
        /// culture gets yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private string GetNowTime()
        {
            //根据当前线程的区域设置，返回不同格式的时间
            if (Thread.CurrentThread.CurrentCulture.ToString() == "zh-CN")
            {
                return DateTime.Now.ToString("yyyy年MM月dd HH:mm:ss");
            }
            else
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

    }
}
