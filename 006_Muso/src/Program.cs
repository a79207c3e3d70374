using System;
using System.Linq;
using System.Windows.Forms;
using CustomFunctions;
using MySecurity;

namespace Muso
{
    static class Program
    {
        /// <summary>
        /// The start-up splash; the form reports its progress to it and closes it once loaded.
        /// </summary>
        public static SplashScreen splash;

        /// <summary>
        /// The main entry point. "/remote" (the elevated restart from serverStatus_Click) starts
        /// the remote control server once the form has loaded.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool remote = args.Any(a => string.Equals(a, "/remote", StringComparison.OrdinalIgnoreCase));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Setup makes the shared data folder the log goes in; the log is open for the rest of
            // start-up, and BrowserForm_Load closes it unless diagnostics are on.
            MusoSettings.Setup();
            Diag.OpenLog("muso", false, false);
            Encryption.CheckInstallOrUpgrade();
            Licence.LicenceKey = Encryption.GetKey();
            Licence.Email = Encryption.GetEmail();
            Licence.Licenced = !Encryption.GetTrialMode() && Encryption.GetExpiry() >= DateTime.Today;
            LogDebug.WriteLine("Licenced: " + Licence.Licenced + ", expiry " + Encryption.GetExpiryString());

            if (Properties.Settings.Default.showSplash &&
                (!Properties.Settings.Default.ServerMode || !Properties.Settings.Default.MinimizedServerMode))
            {
                splash = new SplashScreen();
                splash.Show();
                splash.AddStatus("Starting");
            }

            Application.Run(new BrowserForm(remote));
        }

        public static void CloseSplashScreen()
        {
            if (splash != null && !splash.IsDisposed)
                splash.Close();
        }

        /// <summary>
        /// This installation's machine id, registered on first run.
        /// </summary>
        public static string MachineID
        {
            get { return Encryption.GetMachineID(); }
        }

        /// <summary>
        /// A licence key is bought for one machine: the id to quote is shown and put on the
        /// clipboard.
        /// </summary>
        public static void PurchaseLicenceKey(string machineID)
        {
            Clipboard.SetText(machineID);
            MessageBox.Show("To buy a licence key, quote this machine id (it has been copied to the clipboard):\n\n" + machineID,
                "Purchase Licence Key", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Asks for the e-mail address and the licence key. A key is accepted only when it is the
        /// key registered for this machine with that e-mail address.
        /// </summary>
        public static void EnterLicenceKey()
        {
            using (Form f = new Form())
            {
                TextBox email = new TextBox { Left = 90, Top = 12, Width = 220, Text = Encryption.GetEmail() };
                TextBox key = new TextBox { Left = 90, Top = 40, Width = 220 };
                Button ok = new Button { Text = "OK", Left = 154, Top = 72, DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Left = 235, Top = 72, DialogResult = DialogResult.Cancel };
                f.Text = "Enter Licence Key";
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterParent;
                f.ClientSize = new System.Drawing.Size(324, 108);
                f.Controls.AddRange(new Control[] { new Label { Text = "E-mail", Left = 8, Top = 15, Width = 80 }, email,
                    new Label { Text = "Licence key", Left = 8, Top = 43, Width = 80 }, key, ok, cancel });
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                if (f.ShowDialog() != DialogResult.OK)
                    return;

                string registeredKey = Encryption.GetKey();
                if (registeredKey != "" && key.Text.Trim() == registeredKey &&
                    string.Equals(email.Text.Trim(), Encryption.GetEmail(), StringComparison.OrdinalIgnoreCase))
                {
                    Licence.LicenceKey = registeredKey;
                    Licence.Email = email.Text.Trim();
                    Licence.Licenced = !Encryption.GetTrialMode() && Encryption.GetExpiry() >= DateTime.Today;
                    MessageBox.Show(Licence.Licenced ? "Licence key accepted." : "Licence key accepted, but the licence has expired.",
                        "Licence Key");
                }
                else
                {
                    LogDebug.WriteLine("Licence key not accepted for machine " + MachineID);
                    MessageBox.Show("This licence key is not valid for this machine.", "Licence Key",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
