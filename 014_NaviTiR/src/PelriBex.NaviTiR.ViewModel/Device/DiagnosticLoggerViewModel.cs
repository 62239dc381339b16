/*
 * Shows a live, capped list of diagnostic log entries and exports the log file. LoadCommand
 * subscribes to the static DiagnosticLogger.LogNotice event and starts the logger; ClosedCommand
 * unsubscribes and stops it, so the two are meant to be used as a pair. Each notice becomes a
 * LoggerModel placed at the front of a locked working list of at most 500 entries. A copy of that
 * list is then published on the UI thread as a new ObservableCollection.
 */
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.XCloud.Infrastructure.Log;
using NaviTiR.ViewModel.Device.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DiagnosticLoggerViewModel : BaseViewModel
    {
        /// <summary>
        /// Upper bound on the entries kept; older entries beyond it are dropped.
        /// </summary>
        private const int MAXCOUNT = 500;
        private IDiagnosticLoggerNotice viewNotice;
        private ObservableCollection<LoggerModel> loggerModelList;
        private List<LoggerModel> list = new List<LoggerModel>();
        /// <summary>
        /// Guards list and its reassignment inside the event handler, including the copy taken for
        /// the UI.
        /// </summary>
        private readonly object listLock = new object();

        public DiagnosticLoggerViewModel(IDiagnosticLoggerNotice viewNotice)
        {
            this.viewNotice = viewNotice;
        }

        public ObservableCollection<LoggerModel> LoggerModelList
        {
            get
            {
                return loggerModelList;
            }
            set
            {
                loggerModelList = value;
                OnPropertyChanged("LoggerModelList");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Writes the field directly, so no change notification is raised here; the
                    // view gets its first collection when the first notice arrives.
                    loggerModelList = new ObservableCollection<LoggerModel>();

                    DiagnosticLogger.LogNotice += DiagnosticLogger_LogNotice;
                    DiagnosticLogger.Start();
                });
            }
        }

        public ICommand ClosedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    DiagnosticLogger.LogNotice -= DiagnosticLogger_LogNotice;
                    DiagnosticLogger.Stop();
                });
            }
        }

        public ICommand ExportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Nothing happens if no path is chosen (null or empty) or if the logger's file
                    // does not exist.
                    string exportPath = viewNotice.SelectExportPath();
                    if (!string.IsNullOrEmpty(exportPath))
                    {
                        string logPath = DiagnosticLogger.GetLogInfPath();
                        if (File.Exists(logPath))
                        {
                            // Overwrites any file already at the target, then opens the target's
                            // folder in the shell.
                            File.Copy(logPath, exportPath, true);
                            System.Diagnostics.Process.Start(Path.GetDirectoryName(exportPath));
                        }
                    }
                });
            }
        }

        private void DiagnosticLogger_LogNotice(string message,string method,string tag,string remark,DateTime dateTime)
        {
            LoggerModel model = new LoggerModel()
            {
                Tag = tag,
                MethodName = method,
                Message = message,
                Remark = remark,
                Time = dateTime
            };

            List<LoggerModel> snapshot;
            lock (listLock)
            {
                // Newest first: inserting at index 0 keeps entries in reverse time order.
                list.Insert(0, model);

                if (list.Count > MAXCOUNT)
                {
                    // Keeps the first 500, which are the newest; with 501 entries, the oldest one
                    // at the end is dropped.
                    list = list.GetRange(0, MAXCOUNT);
                }

                // The copy is taken inside the lock, so the UI work below never reads list while
                // another notice is changing it.
                snapshot = new List<LoggerModel>(list);
            }

            Execute.OnUIThread(()=> {
                // A whole new collection replaces the old one each time, so the view refreshes
                // through the LoggerModelList notification rather than through item events.
                LoggerModelList = new ObservableCollection<LoggerModel>(snapshot);
            }, false);
        }
    }
}
