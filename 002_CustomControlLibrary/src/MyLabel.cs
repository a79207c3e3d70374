using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// Label of the library's forms.
    /// </summary>
    public class MyLabel : Label
    {
    }
}
