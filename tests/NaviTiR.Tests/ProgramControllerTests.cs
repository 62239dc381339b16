using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NORVAVAN.PdmIR.Application.DataBase;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Controller.Main;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The program's (014) own controllers, driven through recording views (no WPF type is touched).
    /// </summary>
    public class ProgramControllerTests
    {
        /// <summary>
        /// The launcher window as LauncherForm serves the controller: records what it is told.
        /// </summary>
        class RecordingLauncherView : ILauncherViewModel
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public string Error;
            public bool Loaded;
            public bool Closed;

            public string ProductVersion => "1.0.0.0";
            public bool AskMessage(string message) => false;
            public void ShowErrorMsg(string message) { Error = message; Done.Set(); }
            public void LoadSuccess() { Loaded = true; Done.Set(); }
            public void Close() { Closed = true; Done.Set(); }
            public bool ShowUpdateDialog() => false;
        }

        /// <summary>
        /// The launcher's load (LauncherForm's LoadCommand): the update check (nothing answers on OTACloud: logged, the start
        /// goes on), the database tested and brought to the current version, storage, preload, then LoadSuccess. The
        /// database is the one the tests' start created (TestSystem: the connection string is fixed once per process).
        /// </summary>
        [Fact]
        public void Launcher_Load_ChecksTheDatabaseAndStorage_ThenLoadSuccess()
        {
            TestSystem.Start();
            var view = new RecordingLauncherView();
            new LauncherController(view).Load();

            Assert.True(view.Done.Wait(TimeSpan.FromMinutes(1)));
            Assert.Null(view.Error);
            Assert.False(view.Closed);
            Assert.True(view.Loaded);
            Assert.True(File.Exists(TestSystem.DbFile));
            Assert.False(new QueryDabaBaseVersionService().CheckUpdate());
        }

        /// <summary>
        /// The add-point window as AddPointForm serves the controller.
        /// </summary>
        class RecordingAddPointView : IAddTestPointViewModel
        {
            public AddTestPointVO AddTestPoint { get; set; }
            public string Message;
            public void ShowMessage(string message) { Message = message; }
        }

        /// <summary>
        /// An equipment's points (DeviceAddBaseController.AddPoint hands its list to PointAddController): an own point
        /// is added once, a second of the same part and phase or a part with other signs is refused, a template adds
        /// its ports.
        /// </summary>
        [Fact]
        public void PointAdd_OwnPointOnce_RepeatAndBadPartRefused_TemplateAddsItsPorts()
        {
            var points = new List<InspectionPointDTO>();
            var controller = new PointAddController(points, new DeviceDTO { ID = "device1", LocationID = "bay1" });
            var view = new RecordingAddPointView { AddTestPoint = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.Own, Phase = "A", Part = "Joint" } };
            controller.BindView(view);

            Assert.True(controller.Save());
            var point = Assert.Single(points);
            Assert.Equal(new[] { "device1", "bay1", "Joint", "A" }, new[] { point.DeviceID, point.LocationID, point.Part, point.Phase });

            Assert.False(controller.Save());
            Assert.NotNull(view.Message);
            view.AddTestPoint.Part = "Joint#2";
            view.Message = null;
            Assert.False(controller.Save());
            Assert.NotNull(view.Message);
            Assert.Single(points);

            view.AddTestPoint = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.Four };
            Assert.True(controller.Save());
            Assert.Equal(5, points.Count);
        }
    }
}
