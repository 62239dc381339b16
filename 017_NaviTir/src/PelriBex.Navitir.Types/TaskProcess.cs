/*
 * Bundles an IProgress<ProgressInfo> sink with a CancellationToken, so one object carries both
 * progress reporting and cancellation.
 */
using System;
using System.Threading;

namespace PelriBex.Navitir.Types
{
    public class TaskProcess
    {
        public IProgress<ProgressInfo> Progress { get; set; }
        public CancellationToken CancellationToken { get; set; }
        public TaskProcess(IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            Progress = progress;
            CancellationToken = cancellationToken;
        }

        /// <summary>
        /// This overload leaves CancellationToken at its default, which can never be cancelled.
        /// </summary>
        public TaskProcess(IProgress<ProgressInfo> progress)
        {
            Progress = progress;
        }
    }
}
