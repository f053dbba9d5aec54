using System;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;
namespace Jalvoto.Glam.Mobile.Forms.Controls 
{ 
    /// <summary>
    /// Numeric behavior that supports optional decimal numbers with a configurable
    /// separator (comma by default) as well as regular integers. It:
    ///  - Allows only digits, plus a single decimal separator (comma or period)
    ///  - Enforces a maximum number of decimal places
    ///  - Normalizes pasted periods to commas when comma separator is active
    /// Usage (in XAML):
    ///   <Entry Keyboard="Numeric">
    ///     <Entry.Behaviors>
    ///       <ma:NumericOnlyBehavior AllowDecimal="True" MaxDecimalPlaces="2" />
    ///     </Entry.Behaviors>
    ///   </Entry>
    /// </summary>
    public class NumericOnlyBehavior : Microsoft.Maui.Controls.Behavior<Microsoft.Maui.Controls.Entry>
    {
        /// <summary>
        /// Anchored on both ends, so it matches only a whole run of ASCII or Unicode digits; the
        /// empty string also matches, which lets "5," or ",5" through.
        /// </summary>
        private readonly Regex _digitsOnly = new Regex("^\\d*$", RegexOptions.Compiled);
        /// <summary>
        /// Set while this behavior writes Entry.Text itself, so the TextChanged raised by that
        /// write is not validated again.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// When true, allows a single decimal separator (comma or period depending on UseCommaAsSeparator).
        /// </summary>
        public bool AllowDecimal { get; set; } = true;

        /// <summary>
        /// Maximum number of digits to allow after the decimal separator.
        /// </summary>
        public int MaxDecimalPlaces { get; set; } = 2;

        /// <summary>
        /// When true (default), the decimal separator used is comma ',' (fr-CA / de-DE style).
        /// When false, uses period '.' (en-US style) and normalizes comma input to period.
        /// </summary>
        public bool UseCommaAsSeparator { get; set; } = true;

        protected override void OnAttachedTo(Microsoft.Maui.Controls.Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += this.OnTextChanged;
        }

        protected override void OnDetachingFrom(Microsoft.Maui.Controls.Entry entry)
        {
            base.OnDetachingFrom(entry);
            entry.TextChanged -= this.OnTextChanged;
        }

        void OnTextChanged(object? sender, TextChangedEventArgs e)
        {
            // Returns early on re-entry; without this, every Revert or rewrite would go through
            // validation a second time.
            if (this._isUpdating || !(sender is Entry entry)) return;

            string newText = e.NewTextValue ?? string.Empty;
            string oldText = e.OldTextValue ?? string.Empty;

            // Always allow empty
            if (string.IsNullOrEmpty(newText))
                return;

            if (!this.AllowDecimal)
            {
                // Integer-only mode
                if (!this._digitsOnly.IsMatch(newText))
                    this.Revert(entry, oldText);
                return;
            }

            // Decimal mode — accept either comma or period as input, normalize if needed
            int commaIdx = newText.IndexOf(',');
            int dotIdx   = newText.IndexOf('.');
            // Comma wins when both are present, but that text never gets past the count check
            // below.
            int sepIdx   = commaIdx >= 0 ? commaIdx : dotIdx;

            // Count separators — only one allowed
            int sepCount = CountSeparators(newText);
            // A paste such as "1.2,3" counts two separators and is undone as a whole, not
            // repaired.
            if (sepCount > 1)
            {
                this.Revert(entry, oldText);
                return;
            }

            if (sepIdx < 0)
            {
                // No separator — must be all digits
                if (!this._digitsOnly.IsMatch(newText))
                    this.Revert(entry, oldText);
                return;
            }

            string intPart  = newText.Substring(0, sepIdx);
            string decPart  = newText.Substring(sepIdx + 1);

            // An empty integer part passes, so ",5" stays as typed.
            if (!this._digitsOnly.IsMatch(intPart) || (!string.IsNullOrEmpty(decPart) && !this._digitsOnly.IsMatch(decPart)))
            {
                this.Revert(entry, oldText);
                return;
            }

            // Truncate decimal places
            if (decPart.Length > this.MaxDecimalPlaces)
            {
                string truncated = decPart.Substring(0, this.MaxDecimalPlaces);
                // Keeps whichever separator was typed when UseCommaAsSeparator is false, so
                // "1,234" truncates to "1,23" and normalization to period is skipped for that
                // keystroke.
                string separator = this.UseCommaAsSeparator ? "," : (dotIdx >= 0 ? "." : ",");
                string result    = intPart + separator + truncated;
                // Returns before normalization, so the rewrite must already use the right
                // separator; with comma mode, "1.234" becomes "1,23".
                this.SetTextPreserveCaret(entry, result);
                return;
            }

            // Normalize period → comma when UseCommaAsSeparator is true
            if (this.UseCommaAsSeparator && dotIdx >= 0)
            {
                string normalized = newText.Replace('.', ',');
                if (normalized != newText)
                    this.SetTextPreserveCaret(entry, normalized);
            }
            // Normalize comma → period when UseCommaAsSeparator is false
            else if (!this.UseCommaAsSeparator && commaIdx >= 0)
            {
                string normalized = newText.Replace(',', '.');
                if (normalized != newText)
                    this.SetTextPreserveCaret(entry, normalized);
            }
        }

        private static int CountSeparators(string s)
        {
            int count = 0;
            foreach (char c in s)
                if (c == ',' || c == '.') count++;
            return count;
        }

        private void Revert(Entry entry, string oldText)
        {
            this._isUpdating = true;
            int caret = entry.CursorPosition;
            entry.Text = oldText;
            // Moves the caret back one place, assuming one character was just typed; the result is
            // clamped to the range 0 to the old text length.
            entry.CursorPosition = Math.Max(0, Math.Min(caret - 1, entry.Text?.Length ?? 0));
            this._isUpdating = false;
        }

        private void SetTextPreserveCaret(Entry entry, string text)
        {
            this._isUpdating = true;
            int caret  = entry.CursorPosition;
            entry.Text = text;
            // The caret keeps its index, clamped to the new length; with truncation, a caret at 5
            // in "1,234" lands at 4, the end of "1,23".
            entry.CursorPosition = Math.Max(0, Math.Min(caret, text.Length));
            this._isUpdating     = false;
        }
    }
}
