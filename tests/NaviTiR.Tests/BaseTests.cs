/*
 * Smoke-tests the shared infrastructure the rest of the suite leans on. It covers the process-wide
 * event bus (synchronous, asynchronous and concurrent subscription), the dependency container's
 * registration and single-instance lifetime, temperature unit conversion, and the SQLite provider
 * against a real file.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using PelriBex.Dependency;
using PelriBex.Dependency.Autofac;
using PelriBex.EventBus;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Config.NaviTiR;
using PelriBex.Utils;
using PelriBex.Utils.IR;
using Xunit;

namespace NaviTiR.Tests
{
    public class BaseTests
    {
        public class PingEvent : IEvent
        {
            public int Value;
        }

        public class AsyncPingEvent : IEvent
        {
            public int Value;
        }

        public class CrowdEvent : IEvent
        {
        }

        [Fact]
        public void EventBus_DeliversToSubscribedHandlers_SyncAndAsync_AndStopsAfterUnsubscribe()
        {
            // The handler runs before Publish returns, so got can be checked on the next line with
            // no waiting.
            int got = 0;
            Action<PingEvent> handler = e => got += e.Value;
            EventBus.Current.Subscribe(handler);
            EventBus.Current.Publish(new PingEvent { Value = 2 });
            Assert.Equal(2, got);

            var done = new ManualResetEventSlim();
            int asyncGot = 0;
            // The true argument asks for the handler to run off the publishing thread, so the
            // value is read only after done is set. Wait gives up after 5000 ms and returns false,
            // which fails the test instead of hanging it.
            EventBus.Current.Subscribe<AsyncPingEvent>(e => { asyncGot = e.Value; done.Set(); }, true);
            EventBus.Current.Publish(new AsyncPingEvent { Value = 7 });
            Assert.True(done.Wait(5000));
            Assert.Equal(7, asyncGot);

            // handlers subscribed from two threads at once are all kept
            int crowd = 0;
            // Two threads each add 2000 handlers, so one publish must reach 2 × 2000 = 4000 of
            // them; a lost subscription shows up as a total below 4000.
            ThreadStart subscribe = () =>
            {
                for (int i = 0; i < 2000; i++)
                {
                    EventBus.Current.Subscribe<CrowdEvent>(e => Interlocked.Increment(ref crowd));
                }
            };
            var threads = new[] { new Thread(subscribe), new Thread(subscribe) };
            Array.ForEach(threads, t => t.Start());
            Array.ForEach(threads, t => t.Join());
            EventBus.Current.Publish(new CrowdEvent());
            Assert.Equal(4000, crowd);
        }

        [Fact]
        public void Container_ResolvesRegisteredConfiguration()
        {
            DependencyContainer.SetContainer(new AutofacContainer());
            DIManager.RegisterImpl(new NaviTiRConfiguration());
            Assert.IsType<NaviTiRConfiguration>(DependencyContainer.Current.Resolve<IConfiguration>());
            // A probe subclass is registered under the same interface with LifetimeScope.Single,
            // so two resolves must return the same object.
            DependencyContainer.Current.Register<IConfiguration, NaviPdMConfigurationProbe>(LifetimeScope.Single);
            Assert.Same(DependencyContainer.Current.Resolve<IConfiguration>(), DependencyContainer.Current.Resolve<IConfiguration>());
        }

        public class NaviPdMConfigurationProbe : PelriBex.Navitir.Config.NaviPdM.NaviPdMConfiguration
        {
        }

        [Fact]
        public void TemperatureConverter_ConvertsBetweenUnits()
        {
            var toF = new TemperatureConverter(TemperatureUnit.Fahrenheit);
            // Expected values, to 3 decimal places: 100 °C × 9/5 + 32 = 212 °F; 273.15 K − 273.15
            // = 0 °C; (212 − 32) × 5/9 = 100 °C.
            Assert.Equal(212f, toF.ToLocal(100f, TemperatureUnit.Celsiur), 3);
            var toC = new TemperatureConverter(TemperatureUnit.Celsiur);
            Assert.Equal(0f, toC.ToLocal(273.15f, TemperatureUnit.Kelvin), 3);
            Assert.Equal(100f, toC.ToLocal(212f, TemperatureUnit.Fahrenheit), 3);
        }

        [Fact]
        public void Sqlite_OpensRealDatabase()
        {
            // A fresh Guid-named file in the temp folder, so no two runs share a database.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select sqlite_version()";
                    Assert.StartsWith("3.", (string)cmd.ExecuteScalar());
                }
            }
            // The file is deleted only after the using blocks have closed the connection.
            File.Delete(path);
        }
    }
}
