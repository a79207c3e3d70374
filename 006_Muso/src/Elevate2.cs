using System;
using System.Windows.Forms;

namespace Muso
{
    /// <summary>
    /// Asks before Muso restarts itself with administrator rights: Yes restarts, No keeps this
    /// instance as it is.
    /// </summary>
    public partial class Elevate2 : System.Windows.Forms.Form
    {
        public Elevate2()
        {
            InitializeComponent();
        }
    }
}
