/*
 * Lets the user choose which grid columns are visible. Load reads the saved column entries from
 * settings, where each entry is comma-separated with the visibility flag in field 2 and the
 * checkbox name in field 3, and ticks the matching boxes. OK writes any changed flags back and
 * saves them. Cancel and the restore button only set DialogResult for the caller.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using MP3db;
using Muso.Properties;
using CustomFunctions;

namespace Muso
{
    public partial class ChooseDetails:System.Windows.Forms.Form
    {
        /// <summary>
        /// Filled in Load and reused by OK, so OK depends on Load having run first.
        /// </summary>
        private StringCollection cols;

        public ChooseDetails()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any constructor code after InitializeComponent call
            Rating.Enabled = MyMusic.UseRatings;
            // These boxes can only be toggled when the matching library feature is on.
            Tags1.Enabled = MyMusic.UseTags;
        }

        private void ChooseDetails_Load(System.Object sender, System.EventArgs e)
        {
            LogDebug.WriteLine("ChooseDetails.Load: Checking Saved Visibility:");
            cols = Settings.Default.DataGridViewFormColumns;

            for(int i = 0;i < cols.Count;i++)
            {
                LogDebug.WriteLine(". {0}",cols[i]);
                string[] a = cols[i].Split(',');
                string ctrlname = a[3];
                string barevis = a[2];
                // The name indexer gives null when no control has that name, so such entries are
                // skipped.
                var ctrl = (CheckBox)this.Controls[ctrlname];
                if((ctrl != null))
                    ctrl.Checked = Convert.ToBoolean(barevis);
            }
        }

        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            LogDebug.WriteLine("ChooseDetails: Saving Visibility:");
            for(int i = 0;i < cols.Count;i++)
            {
                string[] a = cols[i].Split(',');
                string ctrlname = a[3];
                string barevis = a[2];
                var ctrl = (CheckBox)this.Controls[ctrlname];
                // Entries are rewritten only when the box differs from the saved flag.
                if((ctrl != null) && ctrl.Checked != Convert.ToBoolean(barevis))
                    // replace checked/not checked
                    cols[i] = cols[i].Replace(barevis,ctrl.Checked.ToString());
                LogDebug.WriteLine(". {0}",cols[i]);
            }
            Settings.Default.DataGridViewFormColumns = cols;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void button1_Click(System.Object sender, System.EventArgs e)
        {
            // The restore request goes back to the caller as Retry; no settings are changed here.
            DialogResult = DialogResult.Retry;
        }
    }
}
