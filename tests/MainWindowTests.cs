/*
 * Checks the main window while Driver refuses every connection. The tests cover the lists it fills
 * at start, how the narration list filters reciters in both modes, switching to and from the quran
 * folder through menu items عنصر2 and عنصر3, and the exit, version and about entries. Each test
 * starts with no quran folder, so offline lists hold only what that test lays out.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace quran.Tests
{
    public class MainWindowTests : Driver
    {
        [Fact]
        public void StartListsNarrationsRecitersAndSurahs()
        {
            form.Show();
            Assert.Equal("القرآن الكريم", form.Text);
            // Narrations, Reciters and Surahs must hold 3, 9 and 114 items, each with index 0
            // selected.
            Assert.Equal(new[] { 3, 9, 114 }, new[] { Narrations, Reciters, Surahs }.Select(c => c.Items.Count));
            Assert.All(new[] { Narrations, Reciters, Surahs }, c => Assert.Equal(0, c.SelectedIndex));
            Assert.Equal("سورة الناس", Surahs.Items[113]);
            // Both buttons must be hidden at start.
            Assert.False(Find<Button>("ق").Visible || Find<Button>("إغ").Visible);
        }

        [Fact]
        public void NarrationFilterOnlineAndOffline()
        {
            form.Show();
            // Narration 1 keeps 8 of the 9 reciters, narration 2 keeps one, and narration 0 brings
            // back all 9.
            Narrations.SelectedIndex = 1;
            Assert.Equal(8, Reciters.Items.Count);
            Narrations.SelectedIndex = 2;
            Assert.Equal(new object[] { "أحمد خضر الطرابلسي" }, Reciters.Items.Cast<object>());
            Narrations.SelectedIndex = 0;
            Assert.Equal(9, Reciters.Items.Count);

            // The file name carries only the number; the reciter folder name decides what the
            // offline filter keeps.
            Reciter("أحمد صابر", "001.mp3");
            Menu("عنصر2").PerformClick();
            Narrations.SelectedIndex = 1;
            Assert.Equal(new object[] { "أحمد صابر" }, Reciters.Items.Cast<object>());
            Assert.True(Reciters.Visible && Surahs.Visible);
            Narrations.SelectedIndex = 2;
            // Narration 2 matches none of the downloaded reciters, so the lists must empty and
            // hide.
            Assert.Empty(Reciters.Items);
            Assert.False(Reciters.Visible || Surahs.Visible);
        }

        [Fact]
        public void ListenOfflineThenBackOnline()
        {
            form.Show();
            // With no folder yet, going offline is expected to create the folder and list no
            // reciters.
            Menu("عنصر2").PerformClick();
            Assert.True(System.IO.Directory.Exists(Quran));
            Assert.Empty(Reciters.Items);

            Reciter("أحمد عامر", "001 سورة الفاتحة.mp3", "002 سورة البقرة.mp3");
            Menu("عنصر2").PerformClick();
            Assert.Equal(new object[] { "أحمد عامر" }, Reciters.Items.Cast<object>());
            // The names are sorted first, so the check does not depend on the order in which the
            // folder is listed.
            Assert.Equal(new[] { "001 سورة الفاتحة", "002 سورة البقرة" }, Surahs.Items.Cast<string>().OrderBy(s => s));

            Menu("عنصر3").PerformClick();
            // عنصر3 is expected to restore the full online counts.
            Assert.Equal(new[] { 3, 9, 114 }, new[] { Narrations, Reciters, Surahs }.Select(c => c.Items.Count));
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            form.Show();
            Menu("خروج").PerformClick();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void VersionShowsOnePointOne()
        {
            form.Show();
            // No answers are given, so the box is closed with OK.
            Assert.Equal(new[] { "1.1" }, Messages(() => Menu("ر").PerformClick()));
        }

        [Fact]
        public void AboutShowsItsTextsAndGoesBack()
        {
            form.Show();
            Form about = null;
            string title = null, back = null;
            Dialogs(() => Menu("حول").PerformClick(), dialog =>
            {
                about = dialog;
                title = dialog.Text;
                // The texts are read before the click that closes the dialog, while its controls
                // still exist.
                back = dialog.Controls.Find("ع", true).Single().Text;
                ((Button)dialog.Controls.Find("ع", true).Single()).PerformClick();
            });
            Assert.IsType<حولالبرنامج>(about);
            Assert.Equal("حول البرنامج", title);
            Assert.Equal("عودة إلى شاشة البرنامج", back);
            // Going back is expected to dispose the about window, not just hide it.
            Assert.True(about.IsDisposed);
        }
    }
}
