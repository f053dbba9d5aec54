/*
 * Attached Text and Position properties for tooltips on any view. A change to Text adds a
 * ControlTooltipEffect to the view when the new text is non-empty, and removes one when the text
 * becomes null or empty. Position only stores a value.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public static class TooltipEffect
    {
        /// <summary>
        /// Defaults to string.Empty, which attaches no effect until a non-empty text is set.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached("Text",
                typeof(string),
                typeof(TooltipEffect),
                string.Empty, 
                BindingMode.TwoWay,
                null,
                OnTextChanged);

        public static string GetText(BindableObject view)
        {
            return(string)view.GetValue(TextProperty);
        }

        public static void SetText(BindableObject view, string value)
        {
            view.SetValue(TextProperty, value);
        }

        /// <summary>
        /// Defaults to Bottom and has no change callback.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached("Position",
                typeof(TooltipPosition),
                typeof(TooltipEffect),
                TooltipPosition.Bottom,
                BindingMode.TwoWay,
                null,
                null);

        public static TooltipPosition GetPosition(BindableObject view)
        {
            return (TooltipPosition)view.GetValue(PositionProperty);
        }

        public static void SetPosition(BindableObject view, TooltipPosition value)
        {
            view.SetValue(PositionProperty, value);
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as View;
            // Bindables that are not Views keep the text value but get no effect attached.
            if (control == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty((string)newValue))
            {
                control.Effects.Add(new ControlTooltipEffect());
            }
            else
            {
                // Only the first ControlTooltipEffect found is removed; if there is none, the
                // collection is left untouched.
                var toRemove = control.Effects.FirstOrDefault(e => e is ControlTooltipEffect);
                if (toRemove != null)
                {
                    control.Effects.Remove(toRemove);
                }
            }
        }
    }
}
