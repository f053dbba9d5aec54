/*
 * Bridges Xamarin.Forms views and the UWP expander control. The helpers accept either a Forms view
 * or its platform renderer, and unwrap a renderer to its Forms Element before laying it out or
 * setting its flow direction. For an expander, UpdateFormsViewToNativeView turns the Forms Header
 * and Content into native FrameworkElements through CreateNativeView. Each native view is created
 * with the Forms expander as its parent and with the expander's BindingContext.
 */
using Syncfusion.XForms.Expander;
using Syncfusion.XForms.UWP.Core;
using Syncfusion.XForms.UWP.Expander;
using Windows.UI.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.UWP;

namespace Syncfusion.Platform.Mapping
{
    [Preserve(AllMembers = true)]
    internal static class CodeSharingHelper
    {
        /// <summary>
        /// Only a renderer whose Element is set gets laid out; any other object, including a bare
        /// Forms view, is ignored. The position defaults to the origin, so a width of 200 and a
        /// height of 40 give the rectangle (0, 0, 200, 40).
        /// </summary>
        internal static void UpdateTemplateLayout(object elementRenderer, double width, double height, double x = 0, double y = 0)
        {
            if (elementRenderer is IVisualElementRenderer renderer && renderer.Element != null)
            {
                renderer.Element.Layout(new Rectangle(x, y, width, height));
            }
        }

        /// <summary>
        /// Keeps the view's current X and Y and changes only its size.
        /// </summary>
        internal static void UpdateFormsViewLayout(View view, double width, double height)
        {
            view.Layout(new Rectangle(view.Bounds.X, view.Bounds.Y, width, height));
        }

        internal static bool CheckViewIsVisualElementRenderer(object elementRenderer)
        {
            return elementRenderer is IVisualElementRenderer;
        }

        [System.Security.SecuritySafeCritical]
        internal static void UpdateFlowDirection(object visualElement, Xamarin.Forms.FlowDirection flowDirection)
        {
            // A renderer is replaced by its Forms Element so that the flow direction lands on the
            // Forms view; an object that is neither a renderer nor a VisualElement is left
            // unchanged.
            if (visualElement is IVisualElementRenderer renderer)
            {
                visualElement = renderer.Element;
            }

            if (visualElement is VisualElement element)
            {
                element.FlowDirection = flowDirection;
            }
        }

        [System.Security.SecuritySafeCritical]
        internal static FrameworkElement CreateNativeView(object childView, VisualElement parentView, object bindingContext)
        {
            // Returns null for anything that is not a Forms View, so in that case the caller
            // stores null in the native slot.
            if (!(childView is View nativeChildView))
            {
                return null;
            }

            return Utils.GetNativeView(nativeChildView, parentView, bindingContext, false);
        }

        [System.Security.SecuritySafeCritical]
        internal static void UpdateFlowDirectionToFormsView(Syncfusion.XForms.Expander.SfExpander element, Syncfusion.XForms.UWP.Expander.SfExpander expander)
        {
            if (element.Header != null)
            {
                UpdateFlowDirection(element.Header, element.FlowDirection);
            }

            if (element.Content != null)
            {               
                UpdateFlowDirection(element.Content, element.FlowDirection);
            }
        }

        [System.Security.SecuritySafeCritical]
        internal static void UpdateFormsViewToNativeView(Syncfusion.XForms.Expander.SfExpander element, Syncfusion.XForms.UWP.Expander.SfExpander expander)
        {
            // A null Header or Content leaves the matching native slot as it was rather than
            // clearing it.
            if (element.Header != null)
            {
                expander.Header = CreateNativeView(element.Header, element, element.BindingContext);
            }

            if (element.Content != null)
            {
                expander.Content=CreateNativeView(element.Content, element, element.BindingContext);
            }
        }
    }
}
