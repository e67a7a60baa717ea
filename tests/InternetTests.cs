/*
 * Runs the program's network paths against local files. The Internet fixture starts internet.py on
 * a free port, serving whatever Serve writes under run/hosts, and registers the certificate it
 * produces through cert-sync. InternetTests shares one fixture across its tests, reseeds the two
 * files it depends on before each test, and routes the program through the fixture's proxy via
 * Driver's constructor. The tests cover the connection check, the update prompt when the window
 * shows, streaming a surah on Enter, and downloading it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace quran.Tests
{
    // The internet stand-in (stubs/internet.py) on a free port, serving a folder that the tests fill,
    // its certificate trusted by this test run alone.
    public class Internet : IDisposable
    {
        readonly string run = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Process standIn;
        public readonly IWebProxy Proxy;

        public Internet()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped so internet.py
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var cert = Path.Combine(run, "cert.pem");
            // Both files exist before the script starts. update.txt holds 1.1, the version
            // VersionShowsOnePointOne expects the program to report.
            Serve("www.yahoo.com/index.html", "");
            Serve("updates.example/update.txt", "1.1");
            // The arguments are the port, the hosts folder and the path where the certificate is
            // written. internet.py is found relative to the working directory.
            standIn = Process.Start(new ProcessStartInfo("python3",
                $"internet.py {port} \"{Path.Combine(run, "hosts")}\" \"{cert}\"") { UseShellExecute = false });
            // Polls up to 300 × 100 ms, about 30 s, and carries on even if the certificate never
            // appears.
            for (int i = 0; i < 300 && !File.Exists(cert); i++) Thread.Sleep(100);
            // cert-sync inherits this variable, so its --user import follows this configuration
            // folder, which Dispose deletes along with the run folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", run);
            Process.Start(new ProcessStartInfo("cert-sync", $"--quiet --user \"{cert}\"") { UseShellExecute = false }).WaitForExit();
            Proxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// For example, Serve("updates.example/update.txt", "1.2") writes
        /// run/hosts/updates.example/update.txt, creating folders as needed.
        /// </summary>
        public void Serve(string hostAndPath, string content)
        {
            var file = Path.Combine(run, "hosts", hostAndPath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        public void Remove(string hostAndPath) => File.Delete(Path.Combine(run, "hosts", hostAndPath));

        public void Dispose()
        {
            // The process is stopped and has exited before the folder it serves from is deleted.
            standIn.Kill();
            standIn.WaitForExit();
            Directory.Delete(run, true);
        }
    }

    public class InternetTests : Driver, IClassFixture<Internet>
    {
        readonly Internet internet;

        /// <summary>
        /// Driver sets the fixture's proxy and clears the quran folder before each test.
        /// </summary>
        public InternetTests(Internet internet) : base(internet.Proxy)
        {
            this.internet = internet;
            // These files are reseeded each time because the fixture outlives single tests, and
            // UpdateCheckAsksOnlyForAnotherVersion changes and then removes update.txt.
            internet.Serve("updates.example/update.txt", "1.1");
            internet.Serve("server8.mp3quran.net/saber/002.mp3", "the second surah");
        }

        void ChooseSaberSecondSurah()
        {
            form.Show();
            Reciters.SelectedItem = "أحمد صابر";
            Surahs.SelectedIndex = 1;
        }

        [Fact]
        public void ConnectionCheckGoesThroughTheProxy()
        {
            // Switching the process-wide proxy to Offline is expected to flip this static check's
            // answer.
            Assert.True(القرآنالكريم.IsInternetConnected());
            WebRequest.DefaultWebProxy = Offline;
            Assert.False(القرآنالكريم.IsInternetConnected());
        }

        [Fact]
        public void UpdateCheckAsksOnlyForAnotherVersion()
        {
            // A served 1.1 must show no box. A served 1.2 must show one question, answered No.
            // With no file at all, no box may show and the Narrations list must still be filled.
            Assert.Empty(Messages(form.Show));
            internet.Serve("updates.example/update.txt", "1.2");
            // Fresh windows are used because the check is expected on Show; using disposes each
            // one.
            using (var again = new القرآنالكريم())
                Assert.Equal(new[] { "هل ترغب في تحميل الإصدار الجديد" }, Messages(again.Show, DialogResult.No));
            internet.Remove("updates.example/update.txt");
            using (var serverError = new القرآنالكريم())
            {
                Assert.Empty(Messages(serverError.Show));
                Assert.NotEmpty(((ComboBox)serverError.Controls.Find("خ0", true).Single()).Items);
            }
        }

        [Fact]
        public void EnterStreamsTheSurahFromTheReciterServer()
        {
            ChooseSaberSecondSurah();
            Key(Surahs, Keys.Enter);
            // The test expects the https address of the file served for this reciter and surah,
            // held in a static field.
            Assert.Equal("https://server8.mp3quran.net/saber/002.mp3", القرآنالكريم.ملفالتشغيل);
            Assert.Equal("playing", Status("mode"));
            Assert.Equal("سورة البقرة", form.Text);

            Find<Button>("إغ").PerformClick();
            WebRequest.DefaultWebProxy = Offline;
            // After the player is closed and the connection goes offline, Enter must show exactly
            // one message and leave the lists visible.
            Assert.Equal(new[] { "الرجاء الإتصال بلإنترنت ثم حاول التشغيل مرة أخرى" }, Messages(() => Key(Surahs, Keys.Enter)));
            Assert.True(Reciters.Visible && Surahs.Visible);
        }

        [Fact]
        public void DownloadWritesTheServedSurah()
        {
            ChooseSaberSecondSurah();
            Key(Surahs, Keys.Enter);
            // The comparison is exact, trailing space included.
            Assert.Equal(new[] { "هل ترغب في تحميل هذه السورة " },
                Messages(Find<Button>("تحميل1").PerformClick, DialogResult.Yes));
            // The download must land under the reciter's folder, named by surah number and name,
            // and hold the served text.
            Assert.Equal("the second surah", File.ReadAllText(Path.Combine(Quran, "أحمد صابر", "002 سورة البقرة.mp3")));
            Find<Button>("إغ").PerformClick();
            // Switching offline then lists only what was downloaded, shown without the .mp3
            // extension.
            Menu("عنصر2").PerformClick();
            Assert.Equal(new object[] { "002 سورة البقرة" }, Surahs.Items.Cast<object>());

            WebRequest.DefaultWebProxy = Offline;
            // Offline, the menu download first asks, answered Yes, and then shows a second box,
            // closed with OK.
            Assert.Equal(new[] { "هل ترغب في تحميل هذه السورة ", "أنت غير متصل" },
                Messages(Menu("عنصر1").PerformClick, DialogResult.Yes, DialogResult.OK));
        }
    }
}
