using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace Syncfusion.XForms.UWP.Expander
{
    /// <summary>
    /// ExpanderHeader class, Expands or collapses SfExpander
    /// </summary>
    internal class ExpanderHeader : ToggleButton
    {
        public ExpanderHeader()
        {
            this.DefaultStyleKey = typeof(ExpanderHeader);
        }

        /// <summary>
        /// Traverse back the visual tree to get the parent of 'T' type.
        /// </summary>
        /// <param name="child">The visual child object.</param>
        /// <typeparam name="T">T type value</typeparam>
        /// <returns>Returns the dependency object by T type</returns>
        public static T FindParent<T>(DependencyObject child)
            where T : DependencyObject
        {
            // Walks up the visual tree one parent at a time. It returns null if no ancestor of
            // type T exists.
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent == null)
            {
                return null;
            }

            T dependency = parent as T;

            if (dependency != null)
            {
                return dependency;
            }
            else
            {
                return FindParent<T>(parent);
            }
        }

        /// <inheritdoc/>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The icon state is applied again once the header's own template exists, because the
            // expander may have tried before the button was ready.
            SfExpander control = FindParent<SfExpander>(this);
            if (control != null)
            {
                control.OnHeaderIconPositionChanged(false);
            }
        }

        /// <inheritdoc/>
        protected override void OnToggle()
        {
            // The base OnToggle is not called, so IsChecked does not flip here. The expander's
            // expand state drives the toggle instead.
            SfExpander control = FindParent<SfExpander>(this);
            if (control != null)
            {
                control.Header_OnToggle();
            }
        }
    }
}
