using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace CS_Sequence_Tool
{
    /// <summary>
    /// Text Box with restrictions to a certain number format
    /// </summary>
    public class NumericTextBox : TextBox
    {
        #region Fields (6) 

        private const string CURRENCY_FORMAT = "N";
        private const string NUMBER_FORMAT = "#,##0";

        private double _Valuedouble;
        private int _ValueInteger;
        private int _DecimaPlaces;
        private NumberTypes _NumberType;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Default constructor
        /// </summary>
        public NumericTextBox()
        {
            // DecimaPlaces is set before NumberType because Format reads both.
            DecimaPlaces = 2;
            _Valuedouble = 0;
            _ValueInteger = 0;
            NumberType = NumberTypes.Decimal;
        }

        #endregion Constructors 

        #region Properties (4) 

        [Category("Number data"),
         DefaultValue(2),
         Description("Used on selected types")]
        public int DecimaPlaces
        {
            get
            {
                return _DecimaPlaces;
            }
            set
            {
                _DecimaPlaces = value;
            }
        }

        /// <summary>
        /// Get/Set Number type property.
        /// </summary>
        /// <value>Integer, Decimal</value>
        /// <returns>Integer, Decimal</returns>
        [Category("Number data"),
        Description("Number type"),
        DefaultValue(NumberTypes.Decimal)]
        public NumberTypes NumberType
        {
            set
            {
                _NumberType = value;
            }
            get
            {
                return _NumberType;
            }
        }


        /// <summary>
        /// Get/Set double value.
        /// </summary>
        [Category("Number data"),
        Description("Value double"),
        DefaultValue(0.0)]
        public double ValueDouble
        {
            set
            {
                try
                {
                    _Valuedouble = value;
                }
                catch
                {
                    _Valuedouble = 0;
                }
                // Format runs even when the current number type is Integer, in which case the
                // integer value is shown instead.
                Format();
            }
            get
            {
                return _Valuedouble;
            }
        }



        /// <summary>
        /// Get/Set integer value.
        /// </summary>
        [Category("Number data"),
        Description("Value integer"),
        DefaultValue(0)]
        public int ValueInteger
        {
            set
            {
                try
                {
                    _ValueInteger = value;
                }
                catch
                {
                    _ValueInteger = 0;
                }
                Format();
            }
            get
            {
                return _ValueInteger;
            }
        }

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (2) 

        /// <summary>
        /// Parse text as double, always using current culture format.
        /// </summary>
        /// <param name="text">Text to parse.</param>
        /// <returns>Parsed double value.</returns>
        public static double ParseDouble(string text)
        {
            //parse string to double using current culture 
            double value;
            // A leading sign is allowed, so the negative text that Format writes reads back.
            // Exponents and currency symbols are not in these styles, so "1e3" fails and yields 0.
            if (double.TryParse(text,
                System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands,
                Application.CurrentCulture.NumberFormat, out value))
            {
                return value;
            }

            // Any unparsable text, including an empty box, becomes 0 rather than raising an error.
            return 0;
        }


        /// <summary>
        /// Parse text as integer, always using current culture format.
        /// </summary>
        /// <param name="text">Text to parse.</param>
        /// <returns>Parsed intefer value.</returns>
        public static int ParseInteger(string text)
        {
            //parse string to integer using current culture
            int value;
            // Only a leading sign, digits and group separators are accepted here, so a pasted
            // "12.5" gives 0.
            if (int.TryParse(text,
                System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands,
                Application.CurrentCulture.NumberFormat, out value))
            {
                return value;
            }
            return 0;
        }



        // Protected Methods (3) 

        /// <summary>
        /// Reject key presses that are not allowed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Setting Handled keeps the character out of the text; the base raises KeyPress.
            e.Handled = !VerifyText(this, e.KeyChar);
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Format text.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Rewrites the typed text in the standard format when focus leaves, e.g. "1234.5"
            // becomes "1,234.50" with two places.
            Format();
            base.OnLeave(e);
        }

        /// <summary>
        /// Update values on text changed.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            switch (NumberType)
            {
                case NumberTypes.Decimal:
                    // Each keystroke re-parses the whole text, so the stored value always tracks
                    // what is shown; the field for the other number type is left unchanged.
                    _Valuedouble = ParseDouble(Text);
                    break;
                case NumberTypes.Integer:
                    _ValueInteger = ParseInteger(Text);
                    break;
            }
            base.OnTextChanged(e);
        }

        // Private Methods (2) 

        /// <summary>
        /// Verify user input.
        /// </summary>
        /// <param name="TextBox">Text box receiving the key.</param>
        /// <param name="KeyAscii">Pressed key character.</param>
        /// <returns>True if the character is allowed.</returns>
        private bool VerifyText(TextBoxBase TextBox, Char KeyAscii)
        {
            //get the native decimal point of current culture
            char decimalSeparator = Convert.ToChar(Application.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            //decimal point is not allowed for integers or without decimal places
            if (KeyAscii == decimalSeparator)
            {
                if (NumberType == NumberTypes.Integer)
                {
                    return false;
                }
                // With no decimal places the formatted text never holds a separator, so typing one
                // is refused.
                if (DecimaPlaces < 1)
                {
                    return false;
                }
            }

            //allow: control characters, digits or decimal point
            if (!char.IsControl(KeyAscii))
            {
                // Control characters such as Backspace pass through unchecked. Pasted text is not
                // seen by this method at all.
                if (!char.IsDigit(KeyAscii))
                {
                    if (KeyAscii != decimalSeparator)
                    {
                        return false;
                    }
                }
            }

            //allow the decimal point just only once
            if (KeyAscii == decimalSeparator)
            {
                // The check looks at the whole current text, so a separator is refused even when
                // the selected text that the key would replace contains the existing one.
                if (TextBox.Text.IndexOf(decimalSeparator) > -1)
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Format text according to the number type.
        /// </summary>
        private void Format()
        {
            switch (NumberType)
            {
                case NumberTypes.Decimal:
                    // Builds a standard numeric format such as "N2": grouping plus exactly
                    // DecimaPlaces digits. Assigning Text raises OnTextChanged, which parses this
                    // text back into the stored value.
                    Text = _Valuedouble.ToString(CURRENCY_FORMAT + DecimaPlaces.ToString());
                    break;
                default:
                    // Integer mode shows grouping and no decimals, e.g. 1234567 shows as
                    // "1,234,567" in an English culture.
                    Text = _ValueInteger.ToString(NUMBER_FORMAT);
                    break;
            }
        }

        #endregion Methods 

        #region Enums (1)

        public enum NumberTypes
        {
            Decimal,
            Integer
        }

        #endregion
    }
}
