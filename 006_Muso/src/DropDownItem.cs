using System.Drawing;

namespace Muso
{
    /// <summary>
    /// An entry of a drop-down list: the text shown, its image and the value it stands for.
    /// </summary>
    public class DropDownItem
    {
        public DropDownItem(string text, Image image, object value)
        {
            Text = text;
            Image = image;
            Value = value;
        }

        public string Text { get; }
        public Image Image { get; }
        public object Value { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
