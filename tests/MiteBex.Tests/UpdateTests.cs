/*
 * Runs UpdateCommon's version check and download against python's http.server, which StandIn
 * starts on a temp folder laid out as the server's Update folder. That folder holds the version
 * text from stubs and, as the program to download, a copy of this test assembly. The constructor
 * gives each test its own folder, server and url setting, and Dispose stops the server and deletes
 * the folder. DownLoad finishes in the background, so DownLoadAndWait polls updateComplete before
 * updateSuccess is read.
 */
using System;
using System.IO;
using System.Threading;
using MiteBex.Properties;
using Xunit;

namespace MiteBex.Tests
{
    /// <summary>
    /// The update check and download through UpdateCommon, with the url setting pointed at the
    /// update server stand-in.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// A new temp folder for each test, since xUnit builds a new instance per test.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("MiteBexUpdate").FullName;
        readonly string served;
        readonly StandIn server;

        public UpdateTests()
        {
            served = Path.Combine(folder, "served");
            Directory.CreateDirectory(Path.Combine(served, "Update"));
            File.Copy(Path.Combine(StandIn.StubsFolder, "update-server", "Update", "vision.txt"),
                Path.Combine(served, "Update", "vision.txt"));
            // Any file could serve as the program. The test assembly is used so its bytes can be
            // compared after the download.
            File.Copy(typeof(UpdateTests).Assembly.Location, Path.Combine(served, "Update", "MiteBex.exe"));
            server = StandIn.UpdateServer(served, out int port);
            // Set on Settings.Default without Save, so only this process sees the new url.
            Settings.Default["url"] = $"http://127.0.0.1:{port}/";
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void VerifyVisionReturnsTheServedVersionNewerThanTheProgramsOwn()
        {
            string version = UpdateCommon.VerifyVision();

            Assert.Equal(File.ReadAllText(Path.Combine(StandIn.StubsFolder, "update-server", "Update", "vision.txt")), version);
            Assert.Equal(version, UpdateCommon.Vision);
            // The served text must differ from the program's own vision setting; otherwise the
            // test could not tell the served answer from the local value.
            Assert.NotEqual(Settings.Default["vision"].ToString(), version);
        }

        [Fact]
        public void VerifyVisionReturnsEmptyWhenNoServerAnswers()
        {
            // A port just released by FreePort has no listener, so the request fails and
            // VerifyVision returns an empty string.
            Settings.Default["url"] = $"http://127.0.0.1:{StandIn.FreePort()}/";

            Assert.Equal("", UpdateCommon.VerifyVision());
        }

        [Fact]
        public void DownLoadWritesTheServedProgramIntoTheProgramFolderNotTheCurrentOne()
        {
            string previous = Directory.GetCurrentDirectory();
            // Moving the current folder shows that DownLoad writes beside the program, not into
            // the current folder. The finally block restores the folder for the other tests.
            Directory.SetCurrentDirectory(folder);
            try
            {
                DownLoadAndWait();

                Assert.True(UpdateCommon.updateSuccess);
                Assert.False(File.Exists(Path.Combine(folder, "MiteBex.exe")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(served, "Update", "MiteBex.exe")),
                    File.ReadAllBytes(program));
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                // The downloaded file lands beside the test binaries and is removed so it cannot
                // affect the next download test.
                File.Delete(program);
            }
        }

        [Fact]
        public void DownLoadReportsAFailureWhenTheServerHasNoProgram()
        {
            // Without the program file, http.server answers the request with an error. The
            // download then fails but still sets updateComplete.
            File.Delete(Path.Combine(served, "Update", "MiteBex.exe"));
            try
            {
                DownLoadAndWait();

                Assert.False(UpdateCommon.updateSuccess);
            }
            finally
            {
                File.Delete(program);
            }
        }

        /// <summary>
        /// Where DownLoad puts the program: AppContext.BaseDirectory, the folder of the running
        /// test binaries.
        /// </summary>
        static readonly string program = Path.Combine(AppContext.BaseDirectory, "MiteBex.exe");

        static void DownLoadAndWait()
        {
            UpdateCommon.DownLoad();
            // Waits up to 200 polls, 50 ms apart (about ten seconds).
            for (int i = 0; i < 200 && !UpdateCommon.updateComplete; i++)
            {
                Thread.Sleep(50);
            }
            // Fails here if the download never finished, before any result is read.
            Assert.True(UpdateCommon.updateComplete);
        }
    }
}
