/*
 * Checks playback from the quran folder. The constructor lays out three surah files for one
 * reciter, shows the window and switches offline, so Surahs lists those three files. Play presses
 * Enter on that list and confirms through MCI that the alias is playing. The tests then drive
 * pause, close, next and previous, end-of-playback messages, speed, volume and seeking. They
 * compare both what MCI reports through Status and what the program keeps in its static fields.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace quran.Tests
{
    // Playback in offline mode, through the MCI player stand-in (stubs/winmm.c).
    public class PlayerTests : Driver
    {
        /// <summary>
        /// Items are file names without .mp3, as the window lists them offline.
        /// </summary>
        string Item(int index) => (string)Surahs.Items[index];
        /// <summary>
        /// Returns true only when every named control is visible; Find throws if a name is missing
        /// or repeated.
        /// </summary>
        bool Shown(params string[] names) => names.All(name => Find<Control>(name).Visible);

        public PlayerTests()
        {
            // Three files give the wrap tests a first, a middle and a last surah.
            Reciter("أحمد عامر", "001 سورة الفاتحة.mp3", "002 سورة البقرة.mp3", "003 سورة آل عمران.mp3");
            form.Show();
            Menu("عنصر2").PerformClick();
        }

        void Play()
        {
            Key(Surahs, Keys.Enter);
            // Asks MCI itself rather than the program's statusMode.
            Assert.Equal("playing", Status("mode"));
        }

        [Fact]
        public void EnterPlaysTheDownloadedFile()
        {
            Play();
            // The expected path is built with backslashes: the startup path, quran, the reciter
            // folder, then the first listed name plus .mp3.
            Assert.Equal(Application.StartupPath + "\\quran\\أحمد عامر\\" + Item(0) + ".mp3", القرآنالكريم.ملفالتشغيل);
            Assert.Equal("playing", القرآنالكريم.statusMode);
            // During playback the three lists must hide and four buttons must show, and the title
            // must become the surah's name.
            Assert.False(Shown("خ0") || Shown("خ1") || Shown("خ2"));
            Assert.True(Shown("ق", "تالي", "سابق", "إغ"));
            Assert.Equal(Item(0), form.Text);
        }

        [Fact]
        public void PauseAndResumeByButtonsAndSpace()
        {
            Play();
            // ق must pause and give way to ت, and ت must do the reverse.
            Find<Button>("ق").PerformClick();
            Assert.Equal("paused", Status("mode"));
            Assert.True(Shown("ت") && !Shown("ق"));
            Find<Button>("ت").PerformClick();
            Assert.Equal("playing", Status("mode"));
            Assert.True(Shown("ق") && !Shown("ت"));

            // Space pressed on the list also toggles playback, checked here through the program's
            // statusMode.
            Key(Surahs, Keys.Space);
            Assert.Equal("paused", القرآنالكريم.statusMode);
            Key(Surahs, Keys.Space);
            Assert.Equal("playing", القرآنالكريم.statusMode);
        }

        [Fact]
        public void CloseStopsAndShowsTheLists()
        {
            Play();
            Find<Button>("إغ").PerformClick();
            // With the alias closed, MCI has no mode to report, so the status is the empty string.
            Assert.Equal("", Status("mode"));
            Assert.True(Shown("خ0", "خ1", "خ2"));
            Assert.False(Shown("ق") || Shown("تالي") || Shown("سابق") || Shown("إغ"));
            Assert.Equal("القرآن الكريم", form.Text);
        }

        [Fact]
        public void NextAndPreviousWrapAndPlay()
        {
            Play();
            // Previous from index 0 wraps to 2, the last of three. Next from 2 wraps to 0 and then
            // goes on to 1.
            Find<Button>("سابق").PerformClick();
            Assert.Equal(2, Surahs.SelectedIndex);
            Assert.EndsWith(Item(2) + ".mp3", القرآنالكريم.ملفالتشغيل);
            Assert.Equal("playing", Status("mode"));
            Find<Button>("تالي").PerformClick();
            Assert.Equal(0, Surahs.SelectedIndex);
            Find<Button>("تالي").PerformClick();
            Assert.Equal(1, Surahs.SelectedIndex);
            Assert.Equal(Item(1), form.Text);
            Assert.Equal("playing", Status("mode"));
        }

        [Fact]
        public void EndOfPlaybackPlaysTheNextSurah()
        {
            Play();
            var wndProc = typeof(القرآنالكريم).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // The form's WndProc receives message 0x3B9 directly. wParam 4 must leave the
            // selection at 0, while wParam 1 must move it to 1 and play that surah.
            wndProc.Invoke(form, new object[] { System.Windows.Forms.Message.Create(form.Handle, 0x3B9, (IntPtr)4, IntPtr.Zero) });
            Assert.Equal(0, Surahs.SelectedIndex);
            wndProc.Invoke(form, new object[] { System.Windows.Forms.Message.Create(form.Handle, 0x3B9, (IntPtr)1, IntPtr.Zero) });
            Assert.Equal(1, Surahs.SelectedIndex);
            Assert.EndsWith(Item(1) + ".mp3", القرآنالكريم.ملفالتشغيل);
            Assert.Equal("playing", Status("mode"));
        }

        [Fact]
        public void F5F6F7ChangeTheSpeed()
        {
            // These presses come before anything is open and need only not throw; each pair would
            // cancel out anyway.
            Key(form, Keys.F5);
            Key(form, Keys.F6);
            Play();
            Key(form, Keys.F5);
            // Each press moves the speed by 300 from 1000: F5 gives 1300, two F6 presses then give
            // 700, and F7 resets it to 1000.
            Assert.Equal("1300", Status("speed"));
            Key(form, Keys.F6);
            Key(form, Keys.F6);
            Assert.Equal("700", Status("speed"));
            Key(form, Keys.F7);
            Assert.Equal("1000", Status("speed"));
        }

        [Fact]
        public void F1F2ChangeTheVolume()
        {
            Key(form, Keys.F1);
            Key(form, Keys.F2);
            Play();
            Key(form, Keys.F2);
            // The volume is expected at 900 after one F2 and back at 1000 after F1, a step of 100.
            Assert.Equal("900", Status("volume"));
            Key(form, Keys.F1);
            Assert.Equal("1000", Status("volume"));
        }

        [Fact]
        public void CtrlRightAndLeftSeekAMinute()
        {
            Key(form, Keys.Control | Keys.Right);
            Key(form, Keys.Control | Keys.Left);
            Play();
            Key(form, Keys.Control | Keys.Right);
            // Ctrl+Right must land 60 to 65 seconds in, the extra 5 s allowing for time already
            // played. Ctrl+Left must return to within 5 s of the start, with playback still
            // running.
            Assert.InRange(int.Parse(Status("position")), 60000, 65000);
            Key(form, Keys.Control | Keys.Left);
            Assert.InRange(int.Parse(Status("position")), 0, 5000);
            Assert.Equal("playing", القرآنالكريم.statusMode);
        }
    }
}
