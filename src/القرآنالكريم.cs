/*
 * Plays one MP3 recitation at a time through the Windows MCI string interface, picked through
 * three cascading combo boxes and either streamed from a per-reciter base URL or opened from a
 * subfolder of the application folder. The static flag علم picks the source: when it is "نعم" the
 * lists come from arrays filled in the Load handler and files are streamed, otherwise the reciter
 * and surah lists are read from the quran folder on disk. Choosing a surah runs التحققمناسمالملف
 * to build the base URL and three-digit number, then حزمةتشغيلالسورة opens and plays the file
 * under the single alias in aliasName. Playback state is kept in statusMode by querying MCI after
 * each command, and the MCI completion message arriving in WndProc advances to the next surah.
 * Keyboard shortcuts change the speed, volume and position of the open file.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Net;
using System.IO;
using Microsoft.VisualBasic.Devices;
using System.Diagnostics;

namespace quran
{
    public class القرآنالكريم : Form
    {
        /// <summary>
        /// Window message MCI posts to the handle passed as callback when a command sent with
        /// notify ends; its wParam carries one of the four flags below.
        /// </summary>
        const int MM_MCINOTIFY = 0x3B9;
        const int MCI_NOTIFY_SUCCESS = 0x1;
        const int MCI_NOTIFY_SUPERSEDED = 0x2;
        const int MCI_NOTIFY_ABORTED = 0x4;
        const int MCI_NOTIFY_FAILURE = 0x8;
        
        /// <summary>
        /// Every MCI command names this one alias, so only one file can be open at a time, and a
        /// new file can only be opened after the previous one is closed.
        /// </summary>
        string aliasName = "MediaFile";
        /// <summary>
        /// Filled in the Load handler; حفص and قالون are subsets of قراء, and the index chosen in
        /// خ0 from رواية picks which of the three fills خ1.
        /// </summary>
        public static string[] رواية = new string[] {};
        public static string[] قراء = new string[] {};
        public static string[] حفص = new string[] {};
        public static string[] قالون = new string[] {};
        public static string[] سور = new string[] {};
        /// <summary>
        /// Reciter folder paths and one reciter's file paths, read only while playing from disk.
        /// </summary>
        public static string[] خ11 = new string[] {};
        public static string[] خ22 = new string[] {};
        /// <summary>
        /// Shared playback settings and selection state; they are static, so every instance of the
        /// form sees the same values.
        /// </summary>
        public static string ملفالتشغيل;
        public static int تعيينالسرعة;
        public static int تعيينالصوت;
        public static int نقطةالتشغيل;
        public static string علم;
        /// <summary>
        /// Base URL of the selected reciter, set by التحققمناسمالملف and left unchanged when the
        /// reciter name matches no branch there.
        /// </summary>
        public static string رابطالقارء;
        /// <summary>
        /// One-based surah number taken from خ2.SelectedIndex plus one.
        /// </summary>
        public static int رقمالسورة;
        public static string مجلدي;
        public static string اصدار1;
        public static string اصدار2;
        public static int ن1;
        public static string ن2;
        public static string ا1;
        public static string ا2;
        public static string ا3;
        /// <summary>
        /// Three-digit text of رقمالسورة, such as "007" for the seventh surah; the remote file name
        /// is this text plus ".mp3".
        /// </summary>
        public static string رقمالسورة2;
        /// <summary>
        /// Last text MCI returned for the alias mode, such as "playing" or "paused"; the pause and
        /// resume handlers branch on it.
        /// </summary>
        public static string statusMode;
        string cmd;
        /// <summary>
        /// Seek targets for the minute-skip shortcuts, in the alias time units; 60000 is one minute
        /// when the time format is milliseconds.
        /// </summary>
        public static int تقديم;
        public static int ترجيع;
        /// <summary>
        /// Scratch values used by السورةالتالية (عدد1, عدد2) and سابق_Click (عدد3, عدد4) to step
        /// the surah index.
        /// </summary>
        public static int عدد1;
        public static int عدد2;
        public static int عدد3;
        public static int عدد4;

        /// <summary>
        /// Passing a window handle as the last argument makes commands that contain notify post
        /// MM_MCINOTIFY to that window.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "mciSendString", CharSet = CharSet.Auto)]
        private static extern int mciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback);

        private System.ComponentModel.IContainer components = null;
        private MenuStrip ال;
        private ToolStripMenuItem خ;
        private ToolStripMenuItem خروج;
        private ToolStripMenuItem تو;
        private ToolStripMenuItem وص;
        private ToolStripMenuItem ز;
        private ToolStripMenuItem ر;
        private ToolStripMenuItem حول;
        private Label شريط0;
        private ComboBox خ0;
        private Label شريط1;
        private ComboBox خ1;
        private Label شريط2;
        private ComboBox خ2;
        private Button ق;
        private Button ت;
        private Button تالي;
        private Button سابق;
        private Button تحميل1;
        private Button إغ;
        private ContextMenuStrip قص1;
        private ToolStripMenuItem عنصر1;
        private ToolStripMenuItem عنصر2;
        private ToolStripMenuItem عنصر3;

        /// <summary>
        /// Only builds the controls; the lists and settings are filled later by the Load handler.
        /// </summary>
        public القرآنالكريم()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refills the three combo boxes for the current source. Setting خ0.SelectedIndex at the
        /// end raises خ0_SelectedIndexChanged when the index actually changes, and that handler
        /// clears and refills خ1 again, so its result is what the user ends up seeing.
        /// </summary>
        public void يبدأ()
        {
            خ1.Items.Clear();
            خ2.Items.Clear();
            if (علم == "نعم")
            {
                خ0.Items.Clear();
                خ0.Items.AddRange(رواية);
                خ1.Items.AddRange(قراء);
                خ2.Items.AddRange(سور);
            }
            else
            {
                // Creating the folder on a first start lets GetDirectories run without throwing.
                if (!Directory.Exists(مجلدي + "\\quran"))
                {
                    Directory.CreateDirectory(مجلدي + "\\quran");
                }
                خ11 = Directory.GetDirectories(مجلدي + "\\quran", "*", SearchOption.TopDirectoryOnly);
                for (int i = 0; i <= خ11.Length - 1; i++)
                {
                    // For a path ending in \quran\Name, IndexOf finds the first backslash,
                    // Substring drops the drive part and GetFileName returns Name, the last folder
                    // segment.
                    ن1 = خ11[i].IndexOf("\\");
                    ن2 = خ11[i].Substring(ن1 + 1);
                    ن2 = Path.GetFileName(ن2);
                    خ1.Items.Add(ن2);
                }
            }
            // The first entry is selected only when a list has items, because setting index 0 on
            // an empty combo box throws.
            if (this.خ0.Items.Count > 0)
                this.خ0.SelectedIndex = 0;
            if (this.خ1.Items.Count > 0)
                this.خ1.SelectedIndex = 0;
            if (this.خ2.Items.Count > 0)
                this.خ2.SelectedIndex = 0;

            this.خ0.Focus();
        }
        /// <summary>
        /// Rebuilds the reciter list for narration index 0, 1 or 2. Online, the matching array is
        /// copied as it is. Offline, a name is added only when a folder with that name exists under
        /// quran, and the reciter and surah boxes are hidden when none does.
        /// </summary>
        private void خ0_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            خ1.Items.Clear();
            if (علم == "نعم")
            {
                if (خ0.SelectedIndex == 0)
                {
                    خ1.Items.AddRange(قراء);
                }
                if (خ0.SelectedIndex == 1)
                {
                    خ1.Items.AddRange(حفص);
                }
                if (خ0.SelectedIndex == 2)
                {
                    خ1.Items.AddRange(قالون);
                }
            }
            else
            {
                if (خ0.SelectedIndex == 0)
                {
                    for (int i = 0; i <= قراء.Length - 1; i++)
                    {
                        ا1 = قراء[i];
                        if (Directory.Exists(مجلدي + "\\quran\\" + ا1))
                        {
                            خ1.Items.Add(قراء[i]);
                        }
                    }
                }
                if (خ0.SelectedIndex == 1)
                {
                    for (int i = 0; i <= حفص.Length - 1; i++)
                    {
                        ا2 = حفص[i];
                        if (Directory.Exists(مجلدي + "\\quran\\" + ا2))
                        {
                            خ1.Items.Add(حفص[i]);
                        }
                    }
                }
                if (خ0.SelectedIndex == 2)
                {
                    for (int i = 0; i <= قالون.Length - 1; i++)
                    {
                        ا3 = قالون[i];
                        if (Directory.Exists(مجلدي + "\\quran\\" + ا3))
                        {
                            خ1.Items.Add(قالون[i]);
                        }
                    }
                }
                if (خ1.Items.Count == 0)
                {
                    خ1.Visible = false;
                    خ2.Visible = false;
                }
                else
                {
                    خ1.Visible = true;
                    خ2.Visible = true;
                }
            }
        }

        /// <summary>
        /// Offline only: lists the files of the chosen reciter folder, without extension, as the
        /// surah choices, so the surah text later maps straight back to a file name. If the folder
        /// is gone, all three lists are emptied. Online, خ2 keeps the full list of 114 names.
        /// </summary>
        private void خ1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (علم == "لا")
            {
                if (!Directory.Exists(مجلدي + "\\quran\\" + خ1.Text))
                {
                    خ0.Items.Clear();
                    خ1.Items.Clear();
                    خ2.Items.Clear();
                }
                else
                {
                    خ2.Items.Clear();
                    خ22 = Directory.GetFiles(مجلدي + "\\quran\\" + خ1.Text, "*", SearchOption.TopDirectoryOnly);
                    for (int i = 0; i <= خ22.Length - 1; i++)
                    {
                        خ2.Items.Add(Path.GetFileNameWithoutExtension(خ22[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Sets رابطالقارء from the reciter name in خ1 and رقمالسورة2 from the surah index. Play
        /// and download both read these values, so the key and next/previous handlers call this
        /// method after the selection changes and before playback.
        /// </summary>
        private void التحققمناسمالملف()
        {
            if (علم == "نعم")
            {
                if (خ1.Text == "احمد الحواشي")
                    رابطالقارء = "https://server11.mp3quran.net/hawashi/";
            }
            if (خ1.Text == "أحمد السويلم")
                رابطالقارء = "https://server14.mp3quran.net/swlim/Rewayat-Hafs-A-n-Assem/";
            if (خ1.Text == "أحمد الطرابلسي")
                رابطالقارء = "https://server10.mp3quran.net/trabulsi/";
            if (خ1.Text == "أحمد بن علي العجمي")
                رابطالقارء = "https://server10.mp3quran.net/ajm/";
            if (خ1.Text == "أحمد خضر الطرابلسي")
                رابطالقارء = "https://server10.mp3quran.net/trablsi/";
            if (خ1.Text == "أحمد خليل شاهين")
                رابطالقارء = "https://server16.mp3quran.net/shaheen/Rewayat-Hafs-A-n-Assem/";
            if (خ1.Text == "أحمد ديبان")
                رابطالقارء = "https://server16.mp3quran.net/deban/Rewayat-Hafs-A-n-Assem/";
            if (خ1.Text == "أحمد صابر")
                رابطالقارء = "https://server8.mp3quran.net/saber/";
            if (خ1.Text == "أحمد عامر")
                رابطالقارء = "https://server10.mp3quran.net/Aamer/";
            // Example: SelectedIndex 6 gives 7, whose text has length 1, so the result is "007";
            // index 13 gives "014" and index 113 gives "114". With no selection the index is -1,
            // the number becomes 0 and the text is "000".
            رقمالسورة = خ2.SelectedIndex + 1;
            رقمالسورة2 = "";
            if (رقمالسورة.ToString().Length == 1)
                رقمالسورة2 = "00" + رقمالسورة.ToString();
            if (رقمالسورة.ToString().Length == 2)
                رقمالسورة2 = "0" + رقمالسورة.ToString();
            if (رقمالسورة.ToString().Length == 3)
                رقمالسورة2 = رقمالسورة.ToString();
        }
        /// <summary>
        /// The surah box drives playback: every key first refreshes the URL and number, Enter
        /// starts the selected surah, and Space toggles between pause and play based on statusMode.
        /// </summary>
        private void خ2_KeyDown(object sender, KeyEventArgs e)
        {
            this.التحققمناسمالملف();

            if (e.KeyCode == Keys.Enter)
            {
                حزمةتشغيلالسورة();
            }
            if (e.KeyCode == Keys.Space)
            {
                if (statusMode == "playing")
                {
                    // After pausing, the mode is read back so that the next Space takes the play
                    // branch.
                    StringBuilder FinalStatus = new StringBuilder(128);
                    cmd = "Pause " + aliasName;
                    mciSendString(cmd, null, 0, Handle);
                    mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                    statusMode = FinalStatus.ToString();
                }
                else
                {
                    // Any mode other than "playing", including paused or stopped, resumes with
                    // notify, so the end of playback still reaches WndProc.
                    cmd = "play " + aliasName + " notify";
                    mciSendString(cmd, null, 0, Handle);
                    StringBuilder FinalStatus = new StringBuilder(128);
                    mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                    statusMode = FinalStatus.ToString();
                }
            }

        }
        /// <summary>
        /// Form-wide shortcuts, received even when a child control has focus because the Load
        /// handler sets KeyPreview. Each change reads the current value from MCI first and returns
        /// without doing anything if MCI gives back an empty string, as when no file is open.
        /// </summary>
        private void القرآنالكريم_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                StringBuilder FinalStatus = new StringBuilder(128);

                mciSendString("status " + aliasName + " Speed", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                // F5 raises speed 300 above the current value, F6 lowers it by 300, and F7
                // restores 1000, the MCI value for normal speed; for example, 1000 becomes 1300
                // after one F5.
                القرآنالكريم.تعيينالسرعة = System.Convert.ToInt32(s) + 300;
                this.cmd = "Set " + aliasName + " Speed " + تعيينالسرعة;
                mciSendString(cmd, null, 0, IntPtr.Zero);
            }
            if (e.KeyCode == Keys.F6)
            {
                StringBuilder FinalStatus = new StringBuilder(128);

                mciSendString("status " + aliasName + " Speed", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                القرآنالكريم.تعيينالسرعة = System.Convert.ToInt32(s) - 300;
                this.cmd = "Set " + aliasName + " Speed " + تعيينالسرعة;
                mciSendString(cmd, null, 0, IntPtr.Zero);
            }
            if (e.KeyCode == Keys.F7)
            {
                القرآنالكريم.تعيينالسرعة = 1000;
                this.cmd = "Set " + aliasName + " Speed " + تعيينالسرعة;
                mciSendString(cmd, null, 0, IntPtr.Zero);
            }
            if (e.KeyCode == Keys.F1)
            {
                StringBuilder FinalStatus = new StringBuilder(128);

                mciSendString("status " + aliasName + " volume", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                // F1 and F2 step the volume by 100 from the value read through status volume.
                القرآنالكريم.تعيينالصوت = System.Convert.ToInt32(s) + 100;
                this.cmd = "setaudio " + aliasName + " volume to " + تعيينالصوت;
                mciSendString(cmd, null, 0, IntPtr.Zero);
            }
            if (e.KeyCode == Keys.F2)
            {
                StringBuilder FinalStatus = new StringBuilder(128);
                mciSendString("status " + aliasName + " volume", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                القرآنالكريم.تعيينالصوت = System.Convert.ToInt32(s) - 100;
                this.cmd = "setaudio " + aliasName + " volume to " + تعيينالصوت;
                mciSendString(cmd, null, 0, IntPtr.Zero);
            }
            // Ctrl+Right seeks 60000 units forward and then plays again with notify, because seek
            // leaves the device stopped.
            if (e.KeyCode == Keys.Right && e.Control)
            {
                StringBuilder FinalStatus = new StringBuilder(128);
                mciSendString("status " + aliasName + " position", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                تقديم = System.Convert.ToInt32(s);
                تقديم += 60000;
                this.cmd = "seek " + aliasName + " to " + تقديم;
                mciSendString(cmd, null, 0, this.Handle);
                cmd = "play " + aliasName + " notify";
                mciSendString(cmd, null, 0, this.Handle);
                StringBuilder FinalStatus1 = new StringBuilder(128);
                mciSendString("status " + aliasName + " mode", FinalStatus1, FinalStatus1.Capacity, IntPtr.Zero);
                statusMode = FinalStatus1.ToString();
            }
            if (e.KeyCode == Keys.Left && e.Control)
            {
                StringBuilder FinalStatus = new StringBuilder(128);
                mciSendString("status " + aliasName + " position", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                string s = FinalStatus.ToString();
                if (s == "") return;
                ترجيع = System.Convert.ToInt32(s);
                ترجيع -= 60000;
                // Ctrl+Left stops at zero: from position 30000 the target would be -30000, so it
                // seeks to 0 instead.
                if (ترجيع < 0) ترجيع = 0;
                this.cmd = "seek " + aliasName + " to " + ترجيع;
                mciSendString(cmd, null, 0, this.Handle);
                cmd = "play " + aliasName + " notify";
                mciSendString(cmd, null, 0, this.Handle);
                StringBuilder FinalStatus1 = new StringBuilder(128);
                mciSendString("status " + aliasName + " mode", FinalStatus1, FinalStatus1.Capacity, IntPtr.Zero);
                statusMode = FinalStatus1.ToString();
            }
        }
        /// <summary>
        /// Hides the selection boxes, then opens and plays the chosen surah. Online, it first
        /// probes connectivity and, if that fails, shows a message and brings the boxes back. The
        /// open only works while aliasName is free, which is why the next and previous handlers
        /// close the alias first.
        /// </summary>
        public void حزمةتشغيلالسورة()
        {
            خ0.Visible = false;
            خ1.Visible = false;
            خ2.Visible = false;
            if (علم == "نعم")
            {
                if (IsInternetConnected() == true)
                {
                    القرآنالكريم.ملفالتشغيل = رابطالقارء + رقمالسورة2 + ".mp3";
                    // type mpegvideo selects the MCI device that handles MP3 files and URLs, and
                    // the quotes allow spaces in the path.
                    this.cmd = "open \"" + ملفالتشغيل + "\" type mpegvideo alias " + aliasName;
                    mciSendString(cmd, null, 0, this.Handle);
                    cmd = "play " + aliasName + " notify";
                    mciSendString(cmd, null, 0, this.Handle);
                    StringBuilder FinalStatus = new StringBuilder(128);
                    // The mode is read right after play so that ق and Space know playback is
                    // running.
                    mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                    statusMode = FinalStatus.ToString();
                    ق.Visible = true;
                    تالي.Visible = true;
                    سابق.Visible = true;
                    // Only the streaming branch shows the download button, since offline the file
                    // is already on disk.
                    تحميل1.Visible = true;
                    إغ.Visible = true;
                    ق.Focus();
                    this.Text = خ2.Text;
                }
                else
                {
                    MessageBox.Show("الرجاء الإتصال بلإنترنت ثم حاول التشغيل مرة أخرى");
                    خ0.Visible = true;
                    خ1.Visible = true;
                    خ2.Visible = true;
                }
            }
            else
            {

                // The offline path is the app folder, then quran, the reciter text and the surah
                // text plus ".mp3". The surah text comes from a file name listed in
                // خ1_SelectedIndexChanged, so it already carries the number prefix of downloaded
                // files.
                القرآنالكريم.ملفالتشغيل = مجلدي + "\\quran\\" + خ1.Text + "\\" + خ2.Text + ".mp3";
                this.cmd = "open \"" + ملفالتشغيل + "\" type mpegvideo alias " + aliasName;
                mciSendString(cmd, null, 0, this.Handle);
                cmd = "play " + aliasName + " notify";
                mciSendString(cmd, null, 0, this.Handle);
                StringBuilder FinalStatus = new StringBuilder(128);
                mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                statusMode = FinalStatus.ToString();
                ق.Visible = true;
                تالي.Visible = true;
                سابق.Visible = true;
                إغ.Visible = true;
                ق.Focus();
                this.Text = خ2.Text;
            }

        }
        /// <summary>
        /// Pause button: pauses, records the mode and swaps itself for the resume button ت, which
        /// sits at the same location.
        /// </summary>
        private void ق_Click(object sender, System.EventArgs e)
        {
            StringBuilder FinalStatus = new StringBuilder(128);
            cmd = "Pause " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
            statusMode = FinalStatus.ToString();
            ق.Visible = false;
            ت.Visible = true;
            ت.Focus();
        }
        /// <summary>
        /// Resumes only when the recorded mode is "paused"; otherwise the click changes nothing.
        /// </summary>
        private void ت_Click(object sender, System.EventArgs e)
        {
            if (statusMode == "paused")
            {
                cmd = "play " + aliasName + " notify";
                mciSendString(cmd, null, 0, Handle);
                StringBuilder FinalStatus = new StringBuilder(128);
                mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
                statusMode = FinalStatus.ToString();
                ق.Visible = true;
                ق.Focus();
                ت.Visible = false;
            }
        }
        /// <summary>
        /// Closes the alias, records the resulting mode and returns the form to the selection view,
        /// hiding every playback button.
        /// </summary>
        private void إغ_Click(object sender, System.EventArgs e)
        {
            cmd = "close " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            cmd = "stop " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            StringBuilder FinalStatus = new StringBuilder(128);
            mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
            statusMode = FinalStatus.ToString();
            إغ.Visible = false;
            ق.Visible = false;
            ت.Visible = false;
            تالي.Visible = false;
            سابق.Visible = false;
            تحميل1.Visible = false;
            خ0.Visible = true;
            خ1.Visible = true;
            خ2.Visible = true;
            خ0.Focus();
            this.Text = "القرآن الكريم";
        }

        private void عنصر1_Click(object sender, System.EventArgs e)
        {
            تحميلالسورة();
        }
        private void تحميل1_Click(object sender, System.EventArgs e)
        {
            تحميلالسورة();
        }
        /// <summary>
        /// Asks for confirmation, makes sure the reciter folder exists, then downloads the current
        /// remote file into it as the three-digit number, a space and the surah text. The arguments
        /// after the credentials mean no progress UI, a 6000 ms connection timeout and overwriting
        /// any existing file. The saved name matches what the offline surah list later shows, since
        /// that list is built from file names without extension.
        /// </summary>
        public void تحميلالسورة()
        {

            System.Windows.Forms.DialogResult result = MessageBox.Show("هل ترغب في تحميل هذه السورة ", "تحميل", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {

                if (!Directory.Exists(مجلدي + "\\quran\\" + خ1.Text))
                {
                    Directory.CreateDirectory(مجلدي + "\\quran\\" + خ1.Text);
                }

                if (IsInternetConnected() == true)
                {
                    new Network().DownloadFile(رابطالقارء + رقمالسورة2 + ".mp3", مجلدي + "\\quran\\" + خ1.Text + "\\" + رقمالسورة2 + " " + خ2.Text + ".mp3", "username", "password", false, 6000, true, Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    خ2.Focus();
                }
                else
                {
                    if (IsInternetConnected() == false)
                    { System.Windows.Forms.MessageBox.Show("أنت غير متصل"); }
                }
            }
        }
        /// <summary>
        /// The context menu items set the source flag and rebuild the lists through يبدأ.
        /// </summary>
        private void عنصر2_Click(object sender, System.EventArgs e)
        {
            القرآنالكريم.علم = "لا";
            يبدأ();
        }
        private void عنصر3_Click(object sender, System.EventArgs e)
        {
            القرآنالكريم.علم = "نعم";
            يبدأ();
        }

        /// <summary>
        /// Opens a fixed web page with the shell's default handler.
        /// </summary>
        private void وص_Click(object sender, System.EventArgs e)
        {
            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.UseShellExecute = true;
            StartInfo.FileName = "https://www.contact.example/profile";
            Process.Start(StartInfo);
        }
        /// <summary>
        /// Same pattern as وص_Click, with a different fixed page.
        /// </summary>
        private void ز_Click(object sender, System.EventArgs e)
        {
            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.UseShellExecute = true;
            StartInfo.FileName = "https://www.mp3quran.net/";
            Process.Start(StartInfo);
        }

        /// <summary>
        /// Shows the version string set in the Load handler.
        /// </summary>
        private void ر_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show(اصدار1);
        }

        /// <summary>
        /// Handles MCI completion, which is posted because play commands pass Handle with notify.
        /// Only MCI_NOTIFY_SUCCESS, sent when playback reaches the end, advances to the next surah.
        /// Aborted, superseded and failure results, such as those from an interrupted or replaced
        /// command, are ignored, so they do not chain into another surah. Every message still goes
        /// on to the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == MM_MCINOTIFY)
            {
                switch (m.WParam.ToInt32())
                {
                    case MCI_NOTIFY_ABORTED:
                        break;
                    case MCI_NOTIFY_FAILURE:
                        break;
                    case MCI_NOTIFY_SUPERSEDED:
                        break;
                    case MCI_NOTIFY_SUCCESS:
                        نهايةالتشغيل();
                        break;
                }
            }
            base.WndProc(ref m);
        }
        private void نهايةالتشغيل()
        {
            السورةالتالية();
        }
        private void تالي_Click(object sender, System.EventArgs e)
        {
            السورةالتالية();
        }
        /// <summary>
        /// Moves خ2 to the next entry and wraps to the first: with 114 entries, index 113 becomes
        /// 114, which is not below the count, so index 0 is used. It then closes the alias so
        /// حزمةتشغيلالسورة can reuse it, recomputes the URL and number for the new index and starts
        /// playback. Changing خ2.SelectedIndex raises no handler, since only KeyDown is wired on
        /// خ2.
        /// </summary>
        public void السورةالتالية()
        {
            عدد1 = خ2.Items.Count;
            عدد2 = خ2.SelectedIndex;
            عدد2++;
            if (عدد2 < عدد1)
                خ2.SelectedIndex = عدد2;
            else
                خ2.SelectedIndex = 0;

            cmd = "close " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            cmd = "stop " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            StringBuilder FinalStatus = new StringBuilder(128);
            mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
            statusMode = FinalStatus.ToString();
            التحققمناسمالملف();
            حزمةتشغيلالسورة();
            تالي.Focus();
        }
        /// <summary>
        /// Mirror of السورةالتالية going backwards: from index 0 the decrement gives -1, so the
        /// last entry, Count - 1, is chosen.
        /// </summary>
        private void سابق_Click(object sender, System.EventArgs e)
        {
            عدد3 = خ2.Items.Count;
            عدد4 = خ2.SelectedIndex;

            عدد4--;

            if (عدد4 < 0)
                خ2.SelectedIndex = عدد3 - 1;
            else
                خ2.SelectedIndex = عدد4;

            cmd = "close " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            cmd = "stop " + aliasName;
            mciSendString(cmd, null, 0, Handle);
            StringBuilder FinalStatus = new StringBuilder(128);
            mciSendString("status " + aliasName + " mode", FinalStatus, FinalStatus.Capacity, IntPtr.Zero);
            statusMode = FinalStatus.ToString();
            التحققمناسمالملف();
            حزمةتشغيلالسورة();
            سابق.Focus();

        }

        private void خروج_Click(object sender, System.EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// Shows حولالبرنامج modally, owned by this form, and disposes it once it closes.
        /// </summary>
        private void حول_Click(object sender, System.EventArgs e)
        {
            حولالبرنامج mb = new حولالبرنامج();
            mb.ShowDialog(this);
            mb.Dispose();
        }

        /// <summary>
        /// Sets the shared defaults, checks for an update, writes a desktop shortcut, fills the
        /// arrays and labels, and only then calls يبدأ, which needs the arrays filled. علم starts
        /// as "نعم", so the first view uses the built-in lists.
        /// </summary>
        private void القرآنالكريم_Load(object sender, System.EventArgs e)
        {
            this.Text = "القرآن الكريم";
            ملفالتشغيل = "";
            تعيينالسرعة = 1000;
            تعيينالصوت = 1000;
            علم = "نعم";
            رابطالقارء = "";
            رقمالسورة = 1;
            مجلدي = Application.StartupPath;
            اصدار1 = "1.1";
            اصدار2 = "";

            #region تحقق من وجود تحديث
            // The version text is downloaded to update.txt in the current working directory and
            // compared with اصدار1 as an exact string; any difference offers to download and start
            // updater.exe. Only WebException is caught, so a failed download skips the check.
            if (IsInternetConnected() == true)
            {
                try
                {
                new Network().DownloadFile("http://updates.example/update.txt", "update.txt", "username", "password", false, 6000, true, Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                اصدار2 = System.IO.File.ReadAllText("update.txt");

                if (اصدار1 == اصدار2)
                {

                }
                else
                {
                    System.Windows.Forms.DialogResult result = MessageBox.Show("هل ترغب في تحميل الإصدار الجديد", "تحديث", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    if (result == System.Windows.Forms.DialogResult.Yes)
                    {
                        new Network().DownloadFile("https://updates.example/updater.exe", "updater.exe", "username", "password", false, 6000, true, Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                        ProcessStartInfo StartInfo = new ProcessStartInfo();
                        StartInfo.UseShellExecute = true;
                        StartInfo.FileName = "updater.exe";
                        Process.Start(StartInfo);
                    }
                }
                // Reached only when every step above succeeded; a thrown WebException jumps to the
                // catch and leaves the file in place.
                System.IO.File.Delete("update.txt");
                }
                catch (WebException)
                {
                }
            }
            #endregion

            #region إنشاء رابط على سطح المكتب
            // Creates or overwrites the desktop shortcut through the Windows Script Host shell COM
            // object on every load, and releases both COM objects explicitly after saving.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
            string shortcutLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\القرآنالكريم" + ".lnk";
            Type t = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")); //Windows Script Host Shell Object
            dynamic shell = Activator.CreateInstance(t);
            var lnk = shell.CreateShortcut(shortcutLocation);
            lnk.TargetPath = Application.ExecutablePath;
            lnk.IconLocation = Application.ExecutablePath + ",0";
            // WindowStyle 1 is the shortcut setting for a normal window.
            lnk.WindowStyle = 1;
            lnk.Save();
            Marshal.FinalReleaseComObject(lnk);
            Marshal.FinalReleaseComObject(shell);
            }
            #endregion
            #region هيكلة البرنامج
            شريط0.Text = "أختر الرواية";
            // The order of رواية must match the index checks in خ0_SelectedIndexChanged: 0 for
            // قراء, 1 for حفص and 2 for قالون. سور holds 114 names in order, so its index plus one
            // is the surah number used in remote file names.
            رواية = new string[3] {"كافة القراء", "حفص عن عاصم" ,"قالون عن نافع "};
            شريط1.Text = "أختر القارء";
            قراء = new string[9] {"احمد الحواشي", "أحمد السويلم", "أحمد الطرابلسي", "أحمد بن علي العجمي", "أحمد خضر الطرابلسي", "أحمد خليل شاهين" ,"أحمد ديبان", "أحمد صابر", "أحمد عامر"};
            حفص = new string[8] { "احمد الحواشي", "أحمد السويلم", "أحمد الطرابلسي", "أحمد بن علي العجمي", "أحمد خليل شاهين", "أحمد ديبان", "أحمد صابر", "أحمد عامر" };
            قالون = new string[1] { "أحمد خضر الطرابلسي" };
            شريط2.Text = "إختر السورة";
            سور = new string[114] { "سورة الفاتحة","سورة البقرة","سورة آل عمران","سورة النساء","سورة المائدة","سورة الأنعام","سورة الأعراف","سورة الأنفال","سورة التوبة","سورة يونس","سورة هود","سورة يوسف","سورة الرعد","سورة إبراهيم","سورة الحجر","سورة النحل","سورة الإسراء","سورة الكهف","سورة مريم","سورة طه","سورة الأنبياء","سورة الحج","سورة المؤمنون","سورة النور","سورة الفرقان","سورة الشعراء","سورة النمل","سورة القصص","سورة العنكبوت","سورة الروم","سورة لقمان","سورة السجدة","سورة الأحزاب","سورة سبأ","سورة فاطر","سورة يس","سورة الصافات","سورة ص","سورة الزمر","سورة غافر","سورة فصلت","سورة الشورى","سورة الزخرف","سورة الدخان","سورة الجاثية","سورة الأحقاف","سورة محمد","سورة الفتح","سورة الحجرات","سورة ق","سورة الذاريات","سورة الطور","سورة النجم","سورة القمر","سورة الرحمن","سورة الواقعة","سورة الحديد","سورة المجادلة","سورة الحشر","سورة الممتحنة","سورة الصف","سورة الجمعة","سورة المنافقون","سورة التغابن","سورة الطلاق","سورة التحريم","سورة الملك","سورة القلم","سورة الحاقة","سورة المعارج","سورة نوح","سورة الجن","سورة المزمل","سورة المدثر","سورة القيامة","سورة الإنسان","سورة المرسلات","سورة النبأ","سورة النازعات","سورة عبس","سورة التكوير","سورة الإنفطار","سورة المطففين","سورة الإنشقاق","سورة البروج","سورة الطارق","سورة الأعلى","سورة الغاشية","سورة الفجر","سورة البلد","سورة الشمس","سورة الليل","سورة الضحى","سورة الشرح","سورة التين","سورة العلق","سورة القدر","سورة البينة","سورة الزلزلة","سورة العاديات","سورة القارعة","سورة التكاثر","سورة العصر","سورة الهمزة","سورة الفيل","سورة قريش","سورة الماعون","سورة الكوثر","سورة الكافرون","سورة النصر","سورة المسد","سورة الإخلاص","سورة الفلق","سورة الناس"};
            ق.Text = "إيقاف مؤقت";
            ق.Visible = false;
            ت.Text = "تشغيل";
            ت.Visible = false;
            تالي.Text = "السورة التالية";
            تالي.Visible = false;
            سابق.Text = "السورة السابقة";
            سابق.Visible = false;
            تحميل1.Text = "تحميل السورة";
            تحميل1.Visible = false;
            إغ.Text = "إغلاق السورة";
            إغ.Visible = false;
            #endregion
            this.يبدأ();

            this.KeyPreview = true;
        }
        /// <summary>
        /// Sends a HEAD request to a fixed site and returns true for any response. Any exception
        /// returns false, including timeouts and HTTP error statuses, which GetResponse raises as
        /// WebException. The response is closed in finally, and the call blocks until the request
        /// completes.
        /// </summary>
        public static bool IsInternetConnected()
        {
            String url = "http://www.yahoo.com";
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "HEAD";

                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Console.WriteLine(httpWebResponse.StatusCode);
                // 200 ok  

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (httpWebResponse != null)
                    httpWebResponse.Close();
            }
        }

        /// <summary>
        /// The components container is disposed only on explicit disposal, then the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu, the three combo boxes with their labels, the six playback buttons and
        /// the form's context menu, and wires every event handler. The later Size assignments on
        /// the combo boxes override the earlier ones. The empty texts and the visibility of these
        /// controls, and the title set here, are replaced by the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ال = new MenuStrip();
            this.خ = new ToolStripMenuItem();
            this.خروج = new ToolStripMenuItem();
            this.تو = new ToolStripMenuItem();
            this.وص = new ToolStripMenuItem();
            this.ز = new ToolStripMenuItem();
            this.ر = new ToolStripMenuItem();
            this.حول = new ToolStripMenuItem();
            this.خ0 = new ComboBox();
            this.خ1 = new ComboBox();
            this.خ2 = new ComboBox();
            this.قص1 = new ContextMenuStrip();
            this.عنصر1 = new ToolStripMenuItem();
            this.عنصر2 = new ToolStripMenuItem();
            this.عنصر3 = new ToolStripMenuItem();

            this.ال.Items.AddRange(new ToolStripItem[] { this.خ, this.تو });
            this.ال.Location = new Point(0, 0);
            this.ال.TabIndex = 0;
            this.ال.Name = "ال";
            this.ال.Size = new Size(100, 20);
            this.ال.Text = "ال";

            this.خ.DropDownItems.AddRange(new ToolStripItem[] { this.خروج });
            this.خ.Name = "خ";
            this.خ.Size = new Size(100, 20);
            this.خ.Text = "خيارات";

            this.خروج.Click += new EventHandler(this.خروج_Click);
            this.خروج.Name = "خروج";
            this.خروج.Size = new Size(100, 20);
            this.خروج.Text = "الخروج   من   البرنامج";

            this.تو.DropDownItems.AddRange(new ToolStripItem[] { this.وص, this.ز, this.ر, this.حول });
            this.تو.Name = "تو";
            this.تو.Size = new Size(100, 20);
            this.تو.Text = "مساعدة";

            this.وص.Click += new EventHandler(this.وص_Click);
            this.وص.Name = "وص";
            this.وص.Size = new Size(100, 20);
            this.وص.Text = "التواصل   معنا";

            this.ز.Click += new EventHandler(this.ز_Click);
            this.ز.Name = "ز";
            this.ز.Size = new Size(100, 20);
            this.ز.Text = "زيارت   المكتبة   الصوتية   للقرآن   الكريم";

            this.ر.Click += new EventHandler(this.ر_Click);
            this.ر.Name = "ر";
            this.ر.Size = new Size(100, 20);
            this.ر.Text = "رقم   ألإصدار";

            this.حول.Click += new EventHandler(this.حول_Click);
            this.حول.Name = "حول";
            this.حول.Size = new Size(100, 20);
            this.حول.Text = "حول   البرنامج";

            this.شريط0 = new Label();
            this.شريط0.AutoSize = true;
            this.شريط0.Name = "شريط0";
            this.شريط0.TabIndex = 0;
            this.شريط0.Text = "";

            this.خ0.DropDownStyle = ComboBoxStyle.DropDownList;
            this.خ0.Font = new Font("Calibri", 12f, FontStyle.Bold);
            this.خ0.FormattingEnabled = true;
            this.خ0.Name = "خ0";
            this.خ0.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.خ0.Size = new Size(640, 480);
            this.خ0.TabIndex = 1;
            this.خ0.Location = new Point(300, 300);
            this.خ0.Size = new Size(300, 200);

            this.شريط1 = new Label();
            this.شريط1.AutoSize = true;
            this.شريط1.Name = "شريط1";
            this.شريط1.TabIndex = 2;
            this.شريط1.Text = "";

            this.خ1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.خ1.Font = new Font("Calibri", 12f, FontStyle.Bold);
            this.خ1.FormattingEnabled = true;
            this.خ1.Name = "خ1";
            this.خ1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.خ1.Size = new Size(640, 480);
            this.خ1.TabIndex = 3;
            this.خ1.Location = new Point(200, 200);
            this.خ1.Size = new Size(300, 200);

            this.شريط2 = new Label();
            this.شريط2.AutoSize = true;
            this.شريط2.Name = "شريط2";
            this.شريط2.TabIndex = 4;
            this.شريط2.Text = "";

            this.خ2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.خ2.Font = new Font("Calibri", 12f, FontStyle.Bold);
            this.خ2.FormattingEnabled = true;
            this.خ2.Name = "خ2";
            this.خ2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.خ2.Size = new Size(640, 480);
            this.خ2.TabIndex = 5;
            this.خ2.Location = new Point(191, 250);
            this.خ2.Size = new Size(400, 200);

            this.ق = new Button();
            this.ق.Name = "ق";
            this.ق.TabIndex = 6;
            this.ق.Text = "";
            this.ق.Click += new EventHandler(this.ق_Click);
            this.ق.Location = new Point(0, 15);
            this.ق.Size = new Size(50, 50);

            this.ت = new Button();
            this.ت.Name = "ت";
            this.ت.TabIndex = 7;
            this.ت.Text = "";
            this.ت.Click += new EventHandler(this.ت_Click);
            this.ت.Location = new Point(0, 15);
            this.ت.Size = new Size(50, 50);

            this.تالي = new Button();
            this.تالي.Name = "تالي";
            this.تالي.TabIndex = 8;
            this.تالي.Text = "";
            this.تالي.Click += new EventHandler(this.تالي_Click);
            this.تالي.Location = new Point(10, 15);
            this.تالي.Size = new Size(140, 50);

            this.سابق = new Button();
            this.سابق.Name = "سابق";
            this.سابق.TabIndex = 9;
            this.سابق.Text = "";
            this.سابق.Click += new EventHandler(this.سابق_Click);
            this.سابق.Location = new Point(70, 15);
            this.سابق.Size = new Size(270, 50);

            this.تحميل1 = new Button();
            this.تحميل1.Name = "تحميل1";
            this.تحميل1.TabIndex = 10;
            this.تحميل1.Text = "";
            this.تحميل1.Click += new EventHandler(this.تحميل1_Click);
            this.تحميل1.Location = new Point(90, 15);
            this.تحميل1.Size = new Size(570, 50);

            this.إغ = new Button();
            this.إغ.Name = "إغ";
            this.إغ.TabIndex = 11;
            this.إغ.Text = "";
            this.إغ.Click += new EventHandler(this.إغ_Click);
            this.إغ.Location = new Point(100, 15);
            this.إغ.Size = new Size(200, 150);

            this.قص1.Items.AddRange(new ToolStripItem[] { this.عنصر1, this.عنصر2, this.عنصر3 });
            this.قص1.Location = new Point(0, 0);
            this.قص1.TabIndex = 0;
            this.قص1.Name = "قص1";
            this.قص1.Size = new Size(100, 20);
            this.قص1.Text = "قص1";

            this.عنصر1.Click += new EventHandler(this.عنصر1_Click);
            this.عنصر1.Name = "عنصر1";
            this.عنصر1.Size = new Size(100, 20);
            this.عنصر1.Text = "تحميل   السورة";

            this.عنصر2.Click += new EventHandler(this.عنصر2_Click);
            this.عنصر2.Name = "عنصر2";
            this.عنصر2.Size = new Size(100, 20);
            this.عنصر2.Text = "استماع   بدون   إنترنت";

            this.عنصر3.Click += new EventHandler(this.عنصر3_Click);
            this.عنصر3.Name = "عنصر3";
            this.عنصر3.Size = new Size(100, 20);
            this.عنصر3.Text = "استمع   وحمل   القرآن";

            this.خ0.SelectedIndexChanged += new EventHandler(this.خ0_SelectedIndexChanged);
            this.خ1.SelectedIndexChanged += new EventHandler(this.خ1_SelectedIndexChanged);

            this.Controls.Add(this.ال);
            this.ال.ResumeLayout(false);
            this.ال.PerformLayout();
            this.Controls.Add(this.شريط0);
            this.Controls.Add(this.خ0);
            this.Controls.Add(this.شريط1);
            this.Controls.Add(this.خ1);
            this.Controls.Add(this.شريط2);
            this.Controls.Add(this.خ2);
            this.Controls.Add(this.ق);
            this.Controls.Add(this.ت);
            this.Controls.Add(this.تالي);
            this.Controls.Add(this.سابق);
            this.Controls.Add(this.تحميل1);
            this.Controls.Add(this.إغ);
            this.ContextMenuStrip = this.قص1;
            this.قص1.ResumeLayout(false);
            this.قص1.PerformLayout();
            this.خ2.KeyDown += new KeyEventHandler(this.خ2_KeyDown);
            this.KeyDown += new KeyEventHandler(this.القرآنالكريم_KeyDown);

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 580);
            this.Name = "القرآنالكريم";
            this.Text = "mbLang";
            this.Load += new EventHandler(this.القرآنالكريم_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
