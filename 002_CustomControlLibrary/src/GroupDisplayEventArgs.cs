using System.ComponentModel;
using System.Drawing;

namespace CustomControlLibrary
{
    /// <summary>
    /// How a group header is shown: "Header DisplayValue Summary" in Font and colours. Cancel
    /// leaves the header undrawn.
    /// </summary>
    public class GroupDisplayEventArgs : CancelEventArgs
    {
        public readonly IGroupRow Group;
        public string DisplayValue;
        public string Header;
        public string Summary;
        public Color BackColor;
        public Color ForeColor;
        public Font Font;

        public GroupDisplayEventArgs(IGroupRow group)
        {
            Group = group;
        }

        public object Value
        {
            get { return Group.Value; }
        }
    }
}
