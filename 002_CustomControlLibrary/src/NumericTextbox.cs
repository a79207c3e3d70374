using System;
using System.Windows.Forms;
using System.Globalization;

namespace CustomControlLibrary
{
    //NumericTextbox extends the default textbox and wraps it
    //with business logic that requires users to input numeric
    //value.
    public partial class NumericTextbox : System.Windows.Forms.TextBox
    {
        private bool allowSpace;

        //Restricts the entry of characters to digits,
        //the negative sign, the decimal and group separators,
        //editing keystrokes (backspace) and optionally spaces.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Base runs first so KeyPress subscribers see the key before it may be marked handled.
            base.OnKeyPress(e);

            // Separators come from the current culture, so "," is the decimal key under cultures
            // that use it.
            NumberFormatInfo numberFormatInfo =
               CultureInfo.CurrentCulture.NumberFormat;

            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator = numberFormatInfo.NumberGroupSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            // Only single keystrokes are screened; pasted text and repeated signs or separators
            // still get through, so the parse below can throw.
            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator) ||
             keyInput.Equals(negativeSign))
            {
                // Decimal separator is OK
            }
            else if (e.KeyChar == '\b')
            {
                // Backspace key is OK
            }
            else
            {
                // Check if space is allowed and if key is blank
                if (!this.allowSpace || (e.KeyChar != ' '))
                {
                    e.Handled = true;
                }
            }
        }


        //Gets the value of the control as an integer, or null when the text is empty
        public int? IntValue
        {
            get
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return null;
                }
                // Throws FormatException for text such as "-" or "1.5", and OverflowException
                // beyond int range; a string of spaces is not treated as empty.
                return int.Parse(this.Text.Replace("...", ""), NumberStyles.Integer | NumberStyles.AllowThousands);
            }
        }

        //Gets the value of the control as a decimal, or null when the text is empty
        public decimal? DecimalValue
        {
            get
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return null;
                }
                // Parses with the current culture, so "1.234,5" reads as 1234.5 under a culture
                // using "," for decimals.
                return decimal.Parse(this.Text.Replace("...", ""));
            }
        }

        public bool AllowSpace
        {
            set
            {
                allowSpace = value;
            }
            get
            {
                return allowSpace;
            }
        }
    }
}
