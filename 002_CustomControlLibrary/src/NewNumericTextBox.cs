/*
 * Designer part of NumericTextbox that creates its component container.
 */
using CustomFunctions;
using System.Windows.Forms;

namespace CustomControlLibrary
{
    partial class NumericTextbox
    {
        System.ComponentModel.IContainer components;

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
