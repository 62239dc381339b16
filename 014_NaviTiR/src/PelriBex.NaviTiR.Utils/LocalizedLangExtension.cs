using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace PelriBex.NaviTiR.Utils
{
    /// <summary>
    /// Markup extension that hands back a OneWay binding to CurrentValue, so bound text refreshes
    /// whenever SetLocalLanguage raises the static language event.
    /// </summary>
    [MarkupExtensionReturnType(typeof(BindingExpression))]
    public class LocalizedLangExtension : MarkupExtension, INotifyPropertyChanged
    {
        // Static, application-wide language change event handling
        private static EventHandler<EventArgs> LocalLanguageChangeEvent;
        // Static resource manager object for application
        public static ResourceManager ResourceManager;

        private static bool? DesignMode = null;
        private static CultureInfo CurrentCulture = new CultureInfo("en-US");

        private const string ResourcePath = "PelriBex.NaviTiR.Languages.Resource";
        /// <summary>
        /// The Resource Key we need the string for
        /// </summary>
        [ConstructorArgument("key")]
        public string Key { get; set; }

        /// <summary>
        /// Default value for the binding which will be used until the resource
        /// string lookup can be performed
        /// </summary>
        string mDefaultValue;
        public string DefaultValue
        {
            get { return mDefaultValue; }
            set { mDefaultValue = value; }
        }

        /// <summary>
        /// The CurrentValue textual description for the enclosing control's label
        /// string
        /// </summary>
        string mCurrentValue;
        public string CurrentValue
        {
            get
            {
                // In the designer, no resource lookup is done: DefaultValue is shown, then Key,
                // then "Error".
                if (IsDesignMode)
                {
                    return this.DefaultValue ?? this.Key ?? "Error";
                }
                // Key wins over the setter; a value assigned to CurrentValue is only returned
                // while Key is null.
                if (Key != null)
                {
                    return GetString(Key);
                }
                return mCurrentValue;
            }
            set
            {
                mCurrentValue = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public LocalizedLangExtension() : base()
        {
            // Subscription comes before Init so this instance is already attached when the first
            // SetLocalLanguage fires. The static event keeps a reference to every instance for the
            // life of the process.
            LocalLanguageChangeEvent += new EventHandler<EventArgs>(LocalLanguageChangedHandler);
            Init();
        }

        public LocalizedLangExtension(string key)
            : this()
        {
            this.Key = key;
        }
        public void Init()
        {
            // Only the first instance builds the manager and applies the OS UI culture; later
            // instances reuse both.
            if (ResourceManager == null)
            {
                ResourceManager = new ResourceManager(ResourcePath, typeof(LocalizedLangExtension).Assembly);
                SetLocalLanguage(CultureInfo.CurrentUICulture.Name);
            }
        }
        /// <summary>
        /// Event handler for when the language changes.  Reset the current language
        /// by Invoking PropertyChanged so the Binding re-acquires the value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LocalLanguageChangedHandler(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                // The name must match the binding path "CurrentValue" used in ProvideValue.
                PropertyChanged(this, new PropertyChangedEventArgs("CurrentValue"));
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget service = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

            Setter target = service.TargetObject as Setter;
            // A Style Setter stores the Binding and applies it later to each styled element, so
            // the binding is returned unevaluated here.
            if (target != null)
            {
                string t = target.TargetName;
                return new Binding("CurrentValue") { Source = this, Mode = BindingMode.OneWay };
            }
            return new Binding("CurrentValue") { Source = this, Mode = BindingMode.OneWay }.ProvideValue(serviceProvider);
        }

        public static bool IsDesignMode
        {
            get
            {
                // Computed once and cached. The devenv process check covers designer hosts where
                // the default metadata does not report design mode.
                if (!DesignMode.HasValue)
                {
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    DesignMode = (bool)DependencyPropertyDescriptor
                        .FromProperty(prop, typeof(FrameworkElement))
                        .Metadata.DefaultValue;
                    // Additionally check if running inside Visual Studio
                    if (!DesignMode.GetValueOrDefault(false) && Process.GetCurrentProcess().ProcessName.StartsWith("devenv", StringComparison.Ordinal))
                        DesignMode = true;
                }
                return DesignMode.GetValueOrDefault(false);
            }
        }

        /// <summary>
        /// Set a new language 
        /// </summary>
        /// <param name="language"></param>
        public static void SetLocalLanguage(string language)
        {
            // An unknown culture name throws here, before any state changes. Only the calling
            // thread's cultures are switched.
            CultureInfo curCulture = new CultureInfo(language);
            {
                Thread.CurrentThread.CurrentCulture = curCulture;
                Thread.CurrentThread.CurrentUICulture = curCulture;
                // The field is updated before the event fires, so handlers that call GetString
                // already see the new culture.
                CurrentCulture = curCulture;
                if (LocalLanguageChangeEvent != null)
                {
                    // Sender and args are both null; handlers must not rely on them.
                    LocalLanguageChangeEvent(null, null);
                }
            }
        }

        /// <summary>
        /// Retrieve the string in the current culture (Language)
        /// Resource Key : 
        /// description , ie:"StartScreen_LblTxt"
        /// Application-level static resource manager will be used to locate 
        /// the actual resource string.  Also, the manager's "current" culture
        /// will be used
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            string result = null;
            try
            {
                // A null manager or a missing key yields null here, and a thrown lookup is logged;
                // in every case the caller gets "Error" rather than null.
                result = ResourceManager?.GetString(key, CurrentCulture);
            }
            catch(Exception ex)
            {
                PelriBex.XCloud.Infrastructure.Log.Logger.Error("获取资源异常：key="+key+" Error:"+ ex.ToString());
            }
            finally
            {
                result = result ?? "Error";
            }

            return result;
        }

        public static string GetLanguageType()
        {
            // "en-US" until SetLocalLanguage runs, which happens when the first instance is
            // created.
            return CurrentCulture.Name;
        }


    }
}
