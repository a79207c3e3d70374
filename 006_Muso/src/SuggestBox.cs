/*
 * Shows a drop-down list of completions for the last separator-delimited item in one attached
 * TextBox. AttachTo hooks the box's events and Detach unhooks them. Every text change finds the
 * current item through ItemStart, filters the box's AutoCompleteCustomSource into the list, and
 * shows the list under the box on its form. Arrow keys move the selection, and Tab or a click
 * calls Accept, which rewrites only the last item. Escape, or hiding the box, closes the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Muso
{
    /// <summary>
    /// Suggests values for the last item of a text box holding several items (such as composers
    /// separated by ";"): the matches from the box's AutoCompleteCustomSource are listed below it
    /// and a click puts the chosen one in place of the item being typed.
    /// </summary>
    public class SuggestBox : Component
    {
        /// <summary>
        /// Null while detached; the event handlers assume it is set.
        /// </summary>
        private TextBox textBox;
        private readonly ListBox list = new ListBox();

        /// <summary>
        /// Trimmed before use, so spaces never act as separators; when it is empty, the whole text
        /// is one item.
        /// </summary>
        public string SeparatorCharacters { get; set; } = "";

        public SuggestBox()
        {
            list.Visible = false;
            list.TabStop = false;
            list.Click += list_Click;
        }

        public void AttachTo(TextBox tb)
        {
            // Unhooks any earlier box first, so attaching twice never leaves handlers on two
            // boxes.
            Detach();
            textBox = tb;
            textBox.TextChanged += textBox_TextChanged;
            textBox.KeyDown += textBox_KeyDown;
            textBox.VisibleChanged += textBox_VisibleChanged;
        }

        public void Detach()
        {
            if (textBox == null)
                return;
            textBox.TextChanged -= textBox_TextChanged;
            textBox.KeyDown -= textBox_KeyDown;
            textBox.VisibleChanged -= textBox_VisibleChanged;
            textBox = null;
            list.Visible = false;
        }

        // Where the item being typed starts: after the last separator.
        private int ItemStart()
        {
            // LastIndexOfAny gives -1 when no separator is present, so the item then starts at 0.
            // Example: "Bach; Moz" with ";" gives 4 + 1 = 5.
            return textBox.Text.LastIndexOfAny(SeparatorCharacters.Trim().ToCharArray()) + 1;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            string item = textBox.Text.Substring(ItemStart()).Trim();
            list.Items.Clear();
            if (item.Length > 0 && textBox.AutoCompleteCustomSource != null)
            {
                foreach (string s in textBox.AutoCompleteCustomSource)
                {
                    // Entries no longer than the typed item are skipped, since there is nothing
                    // left to complete; the list stops at 12 matches.
                    if (s.StartsWith(item, StringComparison.CurrentCultureIgnoreCase) && s.Length > item.Length)
                        list.Items.Add(s);
                    if (list.Items.Count == 12)
                        break;
                }
            }
            Form form = textBox.FindForm();
            if (list.Items.Count == 0 || form == null)
            {
                list.Visible = false;
                return;
            }
            // The list is added to the form on first use and placed under the box by converting
            // through screen coordinates.
            if (list.Parent != form)
                form.Controls.Add(list);
            list.Location = form.PointToClient(textBox.PointToScreen(new Point(0, textBox.Height)));
            list.Width = Math.Max(textBox.Width, 200);
            // The height leaves room for one row beyond the items.
            list.Height = list.ItemHeight * (list.Items.Count + 1);
            list.Visible = true;
            list.BringToFront();
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!list.Visible)
                return;
            if (e.KeyCode == Keys.Down && list.SelectedIndex < list.Items.Count - 1)
                list.SelectedIndex++;
            else if (e.KeyCode == Keys.Up && list.SelectedIndex > 0)
                list.SelectedIndex--;
            else if (e.KeyCode == Keys.Tab && list.SelectedIndex >= 0)
                Accept();
            else if (e.KeyCode == Keys.Escape)
                list.Visible = false;
            else
                return;
            // Only the keys acted on above are marked handled; other keys reach the box as usual.
            e.Handled = true;
        }

        private void textBox_VisibleChanged(object sender, EventArgs e)
        {
            if (!textBox.Visible)
                list.Visible = false;
        }

        private void list_Click(object sender, EventArgs e)
        {
            if (textBox != null && list.SelectedIndex >= 0)
                Accept();
        }

        // Replaces the item being typed with the chosen suggestion.
        private void Accept()
        {
            int start = ItemStart();
            // Keeps everything up to and including the last separator and adds one space after it:
            // "Bach; Moz" with Mozart chosen becomes "Bach; Mozart". Setting Text raises
            // TextChanged, which may refill and show the list, so the list is hidden only
            // afterwards.
            textBox.Text = textBox.Text.Substring(0, start) + (start > 0 ? " " : "") + list.SelectedItem;
            textBox.SelectionStart = textBox.Text.Length;
            list.Visible = false;
            textBox.Focus();
        }
    }
}
