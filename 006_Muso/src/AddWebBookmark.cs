/*
 * Dialog that shows a caller-given title and prefilled name and URL boxes, and returns their
 * edited text through Label and Url.
 */
using System;
using System.Windows.Forms;

namespace Muso
{
    public partial class AddWebBookmark : System.Windows.Forms.Form
    {
        public AddWebBookmark(string title, string name, string url)
        {
            InitializeComponent();
            Text = title;
            labelText.Text = name;
            urlText.Text = url;
        }

        /// <summary>
        /// The name the web bookmark is saved under.
        /// </summary>
        public string Label
        {
            get { return labelText.Text; }
        }

        /// <summary>
        /// Returned exactly as typed; nothing here checks that it is a valid URL.
        /// </summary>
        public string Url
        {
            get { return urlText.Text; }
        }
    }
}
