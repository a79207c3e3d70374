/*
 * Dialog that puts the caller's title on the window and the description in labelText, then hands
 * labelText back as Label.
 */
using System;
using System.Windows.Forms;

namespace Muso
{
    public partial class AddBookmark : System.Windows.Forms.Form
    {
        public AddBookmark(string title, string description)
        {
            InitializeComponent();
            Text = title;
            labelText.Text = description;
        }

        /// <summary>
        /// The name the bookmark is saved under.
        /// </summary>
        public string Label
        {
            // Until labelText changes, this returns the description given to the constructor.
            get { return labelText.Text; }
        }
    }
}
