/*
 * Tests UserAdd's install, usage and error reports against a local StatisticsServer. The server
 * appends one tab-separated line per received call to a log named after the operation, with the
 * call's arguments from field 1 on. Each test gets its own data folder and server. The HKCU
 * Syvonia key is removed before and after each test, so each one begins as a first start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Interview;
using Microsoft.Win32;
using StatisticsWeb;
using Xunit;

namespace Excavate.Tests
{
    /// <summary>
    /// UserAdd's reports, sent to the statistics stand-in at the address App.config gives.
    /// </summary>
    public class UserAddTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps tests from sharing logs.
        /// </summary>
        private readonly string data = Path.Combine(Path.GetTempPath(), "SyvoNiaStatistics" + Guid.NewGuid().ToString("N"));
        private readonly StatisticsServer server;
        private readonly Computer com = new Computer();

        public UserAddTests()
        {
            Directory.CreateDirectory(data);
            server = new StatisticsServer(data, "http://127.0.0.1:18081/");
            server.Start();
            Registry.CurrentUser.DeleteSubKeyTree("Syvonia", false);
        }

        public void Dispose()
        {
            server.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree("Syvonia", false);
            Directory.Delete(data, true);
        }

        /// <summary>
        /// No log file means the server got no such call yet, which reads as no reports.
        /// </summary>
        private string[] Reports(string call)
        {
            string log = Path.Combine(data, call + ".log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>
        /// Reports arrive after the call under test returns, so tests poll every 50 ms and fail
        /// after 20 seconds.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void InstallReport_SentOnFirstStartOnly()
        {
            new UserAdd().UserRegisterAdd();
            // The first-start flag is recorded once the report has gone through, so waiting on it
            // also waits for the report.
            WaitFor(() => !com.GetIeFirstStart());

            string[] report = Assert.Single(Reports("intjAdd")).Split('\t');
            // Field 1 is the CPU id followed directly by the MAC. Field 3 is channel "1" when no
            // Ditch key exists. Field 6 is the region name as base64 of its bytes in the system
            // default encoding.
            Assert.Equal(com.GetCpuID() + com.GetMacAddress(), report[1]);
            Assert.Equal(com.GetIPAddress(), report[2]);
            Assert.Equal("1", report[3]);
            Assert.Equal(com.GetIeVersion(), report[4]);
            Assert.Equal(com.GetSystemVersion(), report[5]);
            Assert.Equal(com.GetAddress(), Encoding.Default.GetString(Convert.FromBase64String(report[6])));

            // With FirstStart now recorded, a second run must send nothing more.
            new UserAdd().UserRegisterAdd();
            Assert.Single(Reports("intjAdd"));
        }

        [Fact]
        public void InstallReport_CarriesTheDitchChannel()
        {
            // The default value of the Ditch subkey becomes the channel field.
            using (RegistryKey ditch = Registry.CurrentUser.CreateSubKey("Syvonia\\Ditch"))
                ditch.SetValue("", "27");
            new UserAdd().UserRegisterAdd();
            WaitFor(() => Reports("intjAdd").Length == 1);
            Assert.Equal("27", Reports("intjAdd")[0].Split('\t')[3]);
        }

        [Fact]
        public void InstallReport_ServerDown_FirstStartStaysSetForTheNextStart()
        {
            server.Dispose();
            new UserAdd().UserRegisterAdd();
            // There is no report to wait for, so a fixed wait is used; the flag must still read as
            // first start so the next start tries again.
            Thread.Sleep(2000);
            Assert.True(com.GetIeFirstStart());
        }

        [Fact]
        public void UsageReport_OnlyWhenThereIsOneSyvoNiaProcess()
        {
            new UserAdd().UserDayRegister(RegisterTyep.Start);
            Thread.Sleep(1000);
            // No process named SyvoNia is running, so no usage report may be sent.
            Assert.Empty(Reports("BrowseAdd"));

            // A process named SyvoNia: a copy of sleep under that name.
            string program = Path.Combine(data, "SyvoNia");
            // Copying /bin/sleep under the name SyvoNia gives exactly one such process for 30
            // seconds.
            File.Copy("/bin/sleep", program);
            using (Process syvonia = Process.Start(program, "30"))
            {
                try
                {
                    new UserAdd().UserDayRegister(RegisterTyep.Start);
                    WaitFor(() => Reports("BrowseAdd").Length == 1);
                    string[] report = Reports("BrowseAdd")[0].Split('\t');
                    Assert.Equal(com.GetCpuID() + com.GetMacAddress(), report[1]);
                    // For a start, the type field must read "upgradeNum".
                    Assert.Equal("upgradeNum", report[3]);
                }
                finally
                {
                    syvonia.Kill();
                }
            }
        }

        [Fact]
        public void ErrorReport_ReachesTheServer_AndItsOwnFailureRaisesNothing()
        {
            new UserAdd().ErrorLog("uid", "dGV4dA==", "Void M()", "M");
            Assert.Equal(new[] { "uid", "dGV4dA==", "Void M()", "M" }, Assert.Single(Reports("SyvoNiaError")).Split('\t').Skip(1));

            server.Dispose();
            // With the server gone, ErrorLog must return without throwing; the test passes only if
            // no exception escapes.
            new UserAdd().ErrorLog("uid", "dGV4dA==", "Void M()", "M");
        }
    }
}
