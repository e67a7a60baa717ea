/*
 * Builds a Windows Forms dialog that, on load, fills a label, a read-only multiline text box and a
 * button with fixed text, then closes itself when the button is clicked. The controls exist from
 * the constructor onward, so Load can set their text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace quran
{
    public class حولالبرنامج : Form
    {
        private Label شريط1;
        private TextBox مربع;
        private Button ع;
        private IContainer components = null;

        public حولالبرنامج()
        {
            InitializeComponent();
        }

        private void ع_Click(object sender, EventArgs e)
        {

            // The form is closed and then disposed, so this instance cannot be shown again.
            this.Close();
            this.Dispose();
        }

        private void حولالبرنامج_Load(object sender, EventArgs e)
        {
            this.Text = "معلومات";
            شريط1.Text = "حول البرنامج";
            // This overwrites the title set two lines above with the label's text.
            this.Text = شريط1.Text;
            مربع.Text = "السلام عليكم ورحمت اللاه وبركتهمصدر القراء منهونا https://www.mp3quran.net/ar ولا تنسونا منصالح دعاءكم";
            ع.Text = "عودة إلى شاشة البرنامج";
            this.KeyPreview = true;
        }

        /// <summary>
        /// Components are released only when disposing is true. When this runs from the finalizer,
        /// managed objects are left alone.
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
        /// Only the text box gets an explicit position and size; the label and button keep their
        /// defaults.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();

            this.شريط1 = new Label();
            this.شريط1.AutoSize = true;
            this.شريط1.Name = "شريط1";
            this.شريط1.TabIndex = 0;
            this.شريط1.Text = "";

            this.مربع = new TextBox();
            this.مربع.Multiline = true;
            this.مربع.AcceptsTab = false;
            this.مربع.WordWrap = false;
            this.مربع.ReadOnly = true;
            this.مربع.Name = "مربع";
            this.مربع.TabIndex = 1;
            this.مربع.Text = "";
            this.مربع.Location = new Point(0, 0);
            this.مربع.Size = new Size(50, 50);

            this.ع = new Button();
            this.ع.Name = "ع";
            this.ع.TabIndex = 2;
            this.ع.Text = "";
            this.ع.Click += new EventHandler(this.ع_Click);

            this.Controls.Add(this.شريط1);
            this.Controls.Add(this.مربع);
            this.Controls.Add(this.ع);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(720, 580);
            this.Name = "حولالبرنامج";
            this.Text = "mbLang";
            this.Load += new EventHandler(this.حولالبرنامج_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
