// Stand-in for the Janus WinForms suite (Janus.Windows.CalendarCombo); not the real product.

using System;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
    /// <summary>A date and time picker, on the WinForms date time picker.</summary>
    public class CalendarCombo : DateTimePicker
    {
        private readonly DropDownCalendar m_DropDownCalendar = new DropDownCalendar();
        private DateFormat m_DateFormat;

        /// <summary>Gets the drop-down calendar.</summary>
        public DropDownCalendar DropDownCalendar
        {
            get { return m_DropDownCalendar; }
        }

        /// <summary>Gets or sets how the date is shown.</summary>
        public DateFormat DateFormat
        {
            get { return m_DateFormat; }
            set
            {
                m_DateFormat = value;
                Format = (value == DateFormat.Long) ? DateTimePickerFormat.Long
                    : (value == DateFormat.Short) ? DateTimePickerFormat.Short : DateTimePickerFormat.Custom;
                if (Format == DateTimePickerFormat.Custom)
                {
                    CustomFormat = "g";
                }
            }
        }

        /// <summary>Gets or sets how the date is edited.</summary>
        public EditStyle EditStyle
        {
            get { return ShowUpDown ? EditStyle.Spinner : EditStyle.DropDown; }
            set { ShowUpDown = (value == EditStyle.Spinner); }
        }

        /// <summary>Gets or sets how masked input is validated.</summary>
        public MaskedValidation MaskedValidation { get; set; }

        /// <summary>Gets or sets the caption of the null button.</summary>
        public string NullButtonText { get; set; }

        /// <summary>Gets or sets whether the value may be empty.</summary>
        public bool Nullable { get; set; }

        /// <summary>Gets or sets whether a null button is shown.</summary>
        public bool ShowNullButton { get; set; }

        /// <summary>Gets or sets the visual style.</summary>
        public VisualStyle VisualStyle { get; set; }
    }
}
