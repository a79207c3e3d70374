using System;
using System.Drawing;
using System.Windows.Forms;

namespace Muso
{
    /// <summary>
    /// The window shown while the main form starts: one status line and a Cancel button.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly Label status = new Label();
        private readonly Button cancel = new Button();

        /// <summary>
        /// Set by Cancel; the main form then closes instead of showing.
        /// </summary>
        public bool Cancelled { get; private set; }

        public SplashScreen()
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 100);
            status.Dock = DockStyle.Fill;
            status.TextAlign = ContentAlignment.MiddleCenter;
            cancel.Text = "Cancel";
            cancel.Dock = DockStyle.Bottom;
            cancel.Click += cancel_Click;
            Controls.Add(status);
            Controls.Add(cancel);
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            Cancelled = true;
            cancel.Enabled = false;
            AddStatus("Cancelling");
        }

        /// <summary>
        /// Shows the start-up step; the main form is built on this thread, so pending messages
        /// (a click on Cancel among them) are handled here.
        /// </summary>
        public void AddStatus(string text)
        {
            status.Text = text;
            status.Refresh();
            Application.DoEvents();
        }
    }
}
