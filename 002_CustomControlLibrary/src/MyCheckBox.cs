using System.Windows.Forms;

namespace CustomControlLibrary
{
    /// <summary>
    /// CheckBox of the library's forms.
    /// </summary>
    public class MyCheckBox : CheckBox
    {
    }
}
