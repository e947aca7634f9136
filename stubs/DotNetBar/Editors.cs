// Stand-in for DevComponents DotNetBar, which is commercial and served by no registry:
// the numeric input controls that the editors use, as text boxes that hold a value within limits.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    /// <summary>
    /// A text box holding a number between a minimum and a maximum: the up and down keys step it,
    /// and the text the user typed becomes the value when the user leaves the control
    /// </summary>
    public abstract class NumericInputBase : TextBox, ISupportInitialize
    {
        private double? number;
        protected double minimum, maximum, step = 1;

        protected NumericInputBase(double minimum, double maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();

        /// <summary>
        /// This stub only stores the setting and draws no spin buttons, unlike DotNetBar, where
        /// ShowUpDown shows up and down buttons beside the text.
        /// </summary>
        public bool ShowUpDown { get; set; }

        public event EventHandler ValueChanged;

        protected double? Number
        {
            get { return number; }
            set
            {
                double? kept = value.HasValue ? Math.Min(maximum, Math.Max(minimum, value.Value)) : value;
                bool changed = kept != number;
                number = kept;
                ShowNumber();
                if (changed)
                {
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected void SetLimits(double minimum, double maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            if (number.HasValue)
            {
                Number = number;
            }
        }

        protected void ShowNumber()
        {
            Text = number.HasValue ? Format(number.Value) : string.Empty;
        }

        protected abstract string Format(double value);

        protected abstract bool TryParse(string text, out double value);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Number = (number ?? 0) + (e.KeyCode == Keys.Up ? step : -step);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            double typed;
            if (string.IsNullOrWhiteSpace(Text))
            {
                Number = null;
            }
            else if (TryParse(Text, out typed))
            {
                Number = typed;
            }
            else
            {
                ShowNumber();
            }
            base.OnValidating(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class DoubleInput : NumericInputBase
    {
        private string displayFormat = string.Empty;

        /// <summary>
        /// This stub never raises the event and has no custom button, unlike DotNetBar, which
        /// raises it when the user clicks the input's custom button.
        /// </summary>
        public event EventHandler ButtonCustomClick;

        public DoubleInput() : base(double.MinValue, double.MaxValue)
        {
        }

        public double Value
        {
            get { return Number ?? 0; }
            set { Number = value; }
        }

        public double MinValue
        {
            get { return minimum; }
            set { SetLimits(value, maximum); }
        }

        public double MaxValue
        {
            get { return maximum; }
            set { SetLimits(minimum, value); }
        }

        public double Increment
        {
            get { return step; }
            set { step = value; }
        }

        public string DisplayFormat
        {
            get { return displayFormat; }
            set
            {
                displayFormat = value;
                ShowNumber();
            }
        }

        protected override string Format(double value)
        {
            return value.ToString(displayFormat, CultureInfo.CurrentCulture);
        }

        protected override bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }
    }

    public class IntegerInput : NumericInputBase
    {
        public IntegerInput() : base(int.MinValue, int.MaxValue)
        {
        }

        public int Value
        {
            get { return (int)(Number ?? 0); }
            set { Number = value; }
        }

        /// <summary>
        /// The value, or null when the input is empty
        /// </summary>
        public object ValueObject
        {
            get { return Number.HasValue ? (object)Value : null; }
            set { Number = value == null ? (double?)null : System.Convert.ToInt32(value); }
        }

        public int MinValue
        {
            get { return (int)minimum; }
            set { SetLimits(value, maximum); }
        }

        public int MaxValue
        {
            get { return (int)maximum; }
            set { SetLimits(minimum, value); }
        }

        public int Increment
        {
            get { return (int)step; }
            set { step = value; }
        }

        protected override string Format(double value)
        {
            return ((int)value).ToString(CultureInfo.CurrentCulture);
        }

        protected override bool TryParse(string text, out double value)
        {
            int typed;
            bool parsed = int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out typed);
            value = typed;
            return parsed;
        }
    }
}
