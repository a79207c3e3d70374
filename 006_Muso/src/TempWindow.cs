using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Muso
{
    public partial class TempWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shows the text followed by the status history, one message a line with its time.
        /// </summary>
        public TempWindow(string text, List<StatusHistory> history)
        {
            InitializeComponent();

            StringBuilder sb = new StringBuilder(text);
            if (text != "") sb.AppendLine();
            foreach (StatusHistory h in history)
            {
                sb.AppendLine(h.timestamp.ToString("HH:mm:ss") + "  " + h.text);
            }
            textBox1.Text = sb.ToString();
            textBox1.Select(textBox1.TextLength, 0);
        }
    }
}
