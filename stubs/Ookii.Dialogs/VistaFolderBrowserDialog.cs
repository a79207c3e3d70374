// Stand-in for the Ookii.Dialogs folder picker (VistaFolderBrowserDialog), which is not served here:
// it hands on to the WinForms FolderBrowserDialog. Only the members the callers use.
using System.ComponentModel;
using System.Windows.Forms;

namespace Ookii.Dialogs.WinForms
{
    public class VistaFolderBrowserDialog : Component
    {
        public string Description { get; set; } = "";
        public string SelectedPath { get; set; } = "";

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog d = new FolderBrowserDialog())
            {
                d.Description = Description;
                d.SelectedPath = SelectedPath;
                DialogResult r = d.ShowDialog();
                if (r == DialogResult.OK)
                    SelectedPath = d.SelectedPath;
                return r;
            }
        }
    }
}
