/*
 * Base of the test classes: each test gets a fresh القرآنالكريم window, a chosen
 * WebRequest.DefaultWebProxy and no quran folder beside the executable. Dispose then closes the
 * MCI alias MediaFile, the window and the folder again. The helpers find controls and menu items
 * by name, press keys through OnKeyDown, lay out reciter folders, and answer modal dialogs from a
 * timer. The proxy, the folder and the MCI alias are shared by the whole process, so the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace quran.Tests
{
    // Drives the real main window as a user would: show it, click, press keys, answer its dialogs.
    public abstract class Driver : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own window.
        /// </summary>
        protected readonly القرآنالكريم form = new القرآنالكريم();
        /// <summary>
        /// The folder is deleted both before and after each test, so a test sees only the reciter
        /// folders it lays out itself.
        /// </summary>
        protected static string Quran => Path.Combine(Application.StartupPath, "quran");

        // The program's way to the internet when there is no connection: a proxy that refuses every connection.
        protected static readonly IWebProxy Offline = new WebProxy("http://127.0.0.1:9");

        [DllImport("winmm.dll")]
        static extern int mciSendString(string command, StringBuilder buffer, int bufferSize, IntPtr hwndCallback);

        /// <summary>
        /// Tests that pass no proxy run with every connection refused through Offline.
        /// </summary>
        protected Driver() : this(Offline) { }

        protected Driver(IWebProxy internet)
        {
            // The proxy is process-wide and applies to requests that set none of their own.
            WebRequest.DefaultWebProxy = internet;
            if (Directory.Exists(Quran)) Directory.Delete(Quran, true);
        }

        public void Dispose()
        {
            // The returned error code is ignored, so a test that never opened the alias still
            // disposes without error. Closing the alias here keeps the next test from finding this
            // test's file open.
            mciSendString("close MediaFile", null, 0, IntPtr.Zero);
            if (!form.IsDisposed) form.Dispose();
            if (Directory.Exists(Quran)) Directory.Delete(Quran, true);
        }

        // What the MCI player reports of the program's alias.
        protected static string Status(string item)
        {
            var answer = new StringBuilder(128);
            mciSendString("status MediaFile " + item, answer, answer.Capacity, IntPtr.Zero);
            return answer.ToString();
        }

        /// <summary>
        /// Nested controls are searched too, and Single throws unless exactly one control carries
        /// the name.
        /// </summary>
        protected T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();
        protected ComboBox Narrations => Find<ComboBox>("خ0");
        protected ComboBox Reciters => Find<ComboBox>("خ1");
        protected ComboBox Surahs => Find<ComboBox>("خ2");

        /// <summary>
        /// The items of the menu strip ال and of the form's context menu are searched together, so
        /// a name must occur exactly once across both.
        /// </summary>
        protected ToolStripItem Menu(string name) =>
            Items(((MenuStrip)form.Controls.Find("ال", true).Single()).Items)
                .Concat(Items(form.ContextMenuStrip.Items)).Single(i => i.Name == name);

        /// <summary>
        /// The walk is depth first, with each item placed before its drop-down items. Cast throws
        /// if a strip holds anything other than a ToolStripMenuItem, such as a separator.
        /// </summary>
        static ToolStripItem[] Items(ToolStripItemCollection items) => items.Cast<ToolStripMenuItem>()
            .SelectMany(i => Items(i.DropDownItems).Prepend(i)).ToArray();

        /// <summary>
        /// Invoking Control's virtual OnKeyDown dispatches to any override and raises KeyDown,
        /// without needing focus or a message loop. No KeyPress or KeyUp follows.
        /// </summary>
        protected static void Key(Control control, Keys key) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new KeyEventArgs(key) });

        protected static void Reciter(string reciter, params string[] files)
        {
            // For example, Reciter("أحمد عامر", "001 سورة الفاتحة.mp3") creates quran/أحمد عامر
            // holding that one file, whose text is its own name.
            Directory.CreateDirectory(Path.Combine(Quran, reciter));
            foreach (var file in files) File.WriteAllText(Path.Combine(Quran, reciter, file), file);
        }

        // Runs the action, handing each modal dialog it opens, in turn, to answer.
        protected static void Dialogs(Action action, Action<Form> answer)
        {
            var seen = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread. The modal dialog's own message loop
            // keeps it ticking while action is blocked inside ShowDialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // seen.Add runs only for modal, visible forms and fails for a form already handed
                // over. Each dialog therefore reaches answer once, even if it stays open across
                // several ticks.
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && seen.Add(f));
                if (dialog != null) answer(dialog);
            };
            timer.Start();
            // Disposing the timer stops it even when action throws. Dialogs opened after action
            // returns go unanswered.
            try { action(); } finally { timer.Dispose(); }
        }

        // The texts of the message boxes that the action shows, each closed with the next answer.
        protected static List<string> Messages(Action action, params DialogResult[] answers)
        {
            var texts = new List<string>();
            Dialogs(action, dialog =>
            {
                // This reads the private msgbox_text field. On a dialog type without that field,
                // GetField returns null and GetValue throws.
                texts.Add((string)dialog.GetType()
                    .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
                // Answers are used in order, and any extra boxes get OK. With answers {Yes}, the
                // first box gets Yes (1 >= 1) and the second gets OK (1 < 2). Setting DialogResult
                // closes the modal box.
                dialog.DialogResult = answers.Length >= texts.Count ? answers[texts.Count - 1] : DialogResult.OK;
            });
            return texts;
        }
    }
}
