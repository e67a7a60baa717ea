using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace quran.Tests
{
    // Drives the real main window as a user would: show it, click, press keys, answer its dialogs.
    public abstract class Driver : IDisposable
    {
        protected readonly القرآنالكريم form = new القرآنالكريم();
        protected static string Quran => Path.Combine(Application.StartupPath, "quran");

        protected Driver() : this(new WebProxy("http://127.0.0.1:9")) { }

        // The proxy given is the program's way to the internet; the default one refuses every connection.
        protected Driver(IWebProxy internet)
        {
            WebRequest.DefaultWebProxy = internet;
            if (Directory.Exists(Quran)) Directory.Delete(Quran, true);
        }

        public virtual void Dispose()
        {
            if (!form.IsDisposed) form.Dispose();
            if (Directory.Exists(Quran)) Directory.Delete(Quran, true);
        }

        protected T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        protected ToolStripItem Menu(string name) =>
            Items(((MenuStrip)form.Controls.Find("ال", true).Single()).Items)
                .Concat(Items(form.ContextMenuStrip.Items)).Single(i => i.Name == name);

        static ToolStripItem[] Items(ToolStripItemCollection items) => items.Cast<ToolStripMenuItem>()
            .SelectMany(i => Items(i.DropDownItems).Prepend(i)).ToArray();

        protected static void Key(Control control, Keys key) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new KeyEventArgs(key) });

        protected static void Reciter(string reciter, params string[] files)
        {
            Directory.CreateDirectory(Path.Combine(Quran, reciter));
            foreach (var file in files) File.WriteAllText(Path.Combine(Quran, reciter, file), file);
        }

        // Runs the action; the first modal dialog it opens is handed to look, then closed with the answer.
        protected static void Dialog(Action action, DialogResult answer, Action<Form> look)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Stop();
                look(dialog);
                if (dialog.Visible) dialog.DialogResult = answer;
            };
            timer.Start();
            try { action(); } finally { timer.Dispose(); }
        }

        // The text of the message box that the action shows, answered with the answer; null when none shows.
        protected static string Message(Action action, DialogResult answer = DialogResult.OK)
        {
            string text = null;
            Dialog(action, answer, dialog => text = (string)dialog.GetType()
                .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
            return text;
        }
    }
}
