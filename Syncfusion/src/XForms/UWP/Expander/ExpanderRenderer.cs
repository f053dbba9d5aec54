/*
 * Shows a Xamarin.Forms expander on UWP by wrapping a native expander control. When an element is
 * attached, the renderer builds the native control, stores it on the element's NativeObject,
 * copies the mapped properties across and turns Header and Content into native views. After that,
 * each Forms property change is routed by name to the matching native property. Header and Content
 * MeasureInvalidated events are subscribed according to DynamicSizeMode. When they fire, the
 * native size cache is reset and layout is asked to measure again, and Dispose removes those
 * subscriptions before disposing the native control.
 */
using System.ComponentModel;
using System.Security;
using Syncfusion.Platform.Mapping;
using Syncfusion.XForms.Expander;
using Syncfusion.XForms.UWP.Expander;
using Windows.UI.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.UWP;
using Size = Windows.Foundation.Size;

namespace Syncfusion.XForms.UWP.Expander
{
    [Preserve(AllMembers = true)]
    internal class ExpanderRenderer : ViewRenderer<Syncfusion.XForms.Expander.SfExpander, Syncfusion.XForms.UWP.Expander.SfExpander>
    {
        /// <summary>
        /// Passes the constraints to the native control's own measuring and returns its width and
        /// height unchanged as the Forms size request.
        /// </summary>
        public override SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            Size constraint = new Size(widthConstraint, heightConstraint);
            var size = Control.GetDesiredSize(constraint, false);
            return new SizeRequest(new Xamarin.Forms.Size(size.Width, size.Height));
        }

        [SecurityCritical]
        internal Syncfusion.XForms.UWP.Expander.SfExpander GetNativeExpander(Syncfusion.XForms.Expander.SfExpander formsExpander)
        {
            // The native control keeps a reference to the Forms expander it represents.
            return new Syncfusion.XForms.UWP.Expander.SfExpander() { FormsExpander = formsExpander };
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Syncfusion.XForms.Expander.SfExpander> elementChangedEventArgs)
        {
            base.OnElementChanged(elementChangedEventArgs);

            if (elementChangedEventArgs.NewElement != null)
            {
                // SetNativeControl has to run before the properties are copied, because
                // UpdateFormsPropertiesToNativeView writes Header and Content through Control.
                // When only the old element is detached, nothing is created.
                var nativeExpander = GetNativeExpander(elementChangedEventArgs.NewElement);
                Element.NativeObject = nativeExpander;
                SetNativeControl(nativeExpander);
                UpdateFormsPropertiesToNativeView(ref nativeExpander);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.OnElementPropertyChanged(sender, propertyChangedEventArgs);
            // Changes that arrive while the native control or the element is missing are ignored.
            if (Control == null || Element == null)
            {
                return;
            }

            MapExpanderProperties(propertyChangedEventArgs.PropertyName);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Control != null)
            {
                // Auto layout is switched on when the height is unconstrained: an available height
                // of infinity or 0 sets it to true, while a height of 300 sets it to false.
                Control.NeedtoAutoLayout = availableSize.Height <= 0 || double.IsPositiveInfinity(availableSize.Height);
            }
            return base.MeasureOverride(availableSize);
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the method returns at once and skips the unhooking, the
            // native dispose and the base call.
            if (!disposing)
            {
                return;
            }

            // Removes the handlers from the element's current Header and Content, matching the
            // subscriptions that WireMeasureInvalidate made.
            if (Element != null)
            {
                if (Element.Header != null)
                {
                    Element.Header.MeasureInvalidated -= Header_MeasureInvalidated;
                }

                if (Element.Content != null)
                {
                    Element.Content.MeasureInvalidated -= Content_MeasureInvalidated;
                }
            }

            if (Control != null)
            {
                Control.Dispose();
            }
            base.Dispose(disposing);
        }     

        private void UpdateFormsPropertiesToNativeView(ref SfExpander nativeExpander)
        {
            // The colors go through GetNativePlatformColor to become UWP brushes; the other values
            // are copied as they are.
            nativeExpander.IsExpanded = Element.IsExpanded;
            nativeExpander.ExpandDirection = Element.ExpandDirection;
            nativeExpander.AnimationEasing = Element.AnimationEasing;
            nativeExpander.AnimationDuration = Element.AnimationDuration;
            nativeExpander.HeaderBackgroundColor = Element.HeaderBackgroundColor.GetNativePlatformColor();
            nativeExpander.IconColor = Element.IconColor.GetNativePlatformColor();
            nativeExpander.HeaderIconPosition = Element.HeaderIconPosition;           
            nativeExpander.AutomationId = Element.AutomationId;

            // Header and Content are turned into native views first, and then the size-change
            // handlers are wired for the header and for the content separately.
            CodeSharingHelper.UpdateFormsViewToNativeView(Element, Control);
            WireMeasureInvalidate(true);
            WireMeasureInvalidate(false);
        }

        [SecurityCritical]
        private void MapExpanderProperties(string propertyName)
        {
            if (propertyName == nameof(Element.Header))
            {
                if (Element.Header == null)
                {
                    Control.Header = null;
                }
                else
                {
                    if (Control.Header != null)
                    {
                        // When the outgoing native header is a renderer, its Forms element is
                        // unhooked so the old header no longer triggers a new measure. The new
                        // header is then wired before its native view is created.
                        if (((Control.Header as IVisualElementRenderer) ?? (Control.Header as IVisualElementRenderer)) is IVisualElementRenderer headerViewRenderer && headerViewRenderer.Element != null)
                        {
                            headerViewRenderer.Element.MeasureInvalidated -= Header_MeasureInvalidated;
                        }
                    }

                    WireMeasureInvalidate(true);
                    Control.Header = CodeSharingHelper.CreateNativeView(Element.Header, Element, Element.BindingContext);
                }
                // Clearing the cached header size makes the next measure pass size the new header
                // from scratch.
                Control.ResetSizeCache();
                Control.HeaderSize=Size.Empty;
                Control.InvalidateMeasure();
            }
            else if (propertyName == nameof(Element.FlowDirection))
            {
                // Only the RightToLeft bit of the effective flow direction is tested, so a
                // direction inherited from a parent counts as much as one set on the element
                // itself.
                if ((((IVisualElementController)Element).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) == EffectiveFlowDirection.RightToLeft)
                {
                    Control.FlowDirection = Windows.UI.Xaml.FlowDirection.RightToLeft;
                }
                else
                {
                    Control.FlowDirection = Windows.UI.Xaml.FlowDirection.LeftToRight;
                }
            }
            else if (propertyName == nameof(Element.HeaderBackgroundColor))
            {
                Control.HeaderBackgroundColor = Element.HeaderBackgroundColor.GetNativePlatformColor();
            }
            else if (propertyName == nameof(Element.IconColor))
            {
                Control.IconColor = Element.IconColor.GetNativePlatformColor();
            }
            else if (propertyName == nameof(Element.IsExpanded))
            {
                Control.IsExpanded = Element.IsExpanded;
            }
            else if (propertyName == nameof(Element.AnimationEasing))
            {
                Control.AnimationEasing = Element.AnimationEasing;
            }
            else if (propertyName == nameof(Element.AnimationDuration))
            {
                Control.AnimationDuration = Element.AnimationDuration;
            }
            else if (propertyName == nameof(Element.Content))
            {
                if (Element.Content == null)
                {
                    Control.Content = null;
                }
                else
                {
                    if (Control.Content != null)
                    {
                        // Follows the same handover as the header: unhook the old content's Forms
                        // element, wire the new one, then build its native view.
                        if (((Control.Content as IVisualElementRenderer) ?? (Control.Content as IVisualElementRenderer)) is IVisualElementRenderer contentFormsViewRenderer && contentFormsViewRenderer.Element != null)
                        {
                            contentFormsViewRenderer.Element.MeasureInvalidated -= Content_MeasureInvalidated;
                        }
                    }
                    WireMeasureInvalidate(false);
                    Control.Content = CodeSharingHelper.CreateNativeView(Element.Content, Element, Element.BindingContext);
                }
                Control.ResetSizeCache();
                Control.ContentSize=Size.Empty;
                Control.InvalidateMeasure();
            }
            else if (propertyName == nameof(Element.ExpandDirection))
            {
                Control.ExpandDirection = Element.ExpandDirection;
            }
            else if (propertyName == nameof(Element.HeaderIconPosition))
            {
                // Moving the icon changes the header's layout, so the header size is cleared and
                // the header is measured again.
                Control.HeaderIconPosition = Element.HeaderIconPosition;
                Control.ResetSizeCache();
                Control.HeaderSize = Size.Empty;
                Control.InvalidateMeasure();
            }
            else if (propertyName == nameof(Element.AutomationId))
            {
                Control.AutomationId = Element.AutomationId;
            }
        }

        private void Header_MeasureInvalidated(object sender, System.EventArgs e)
        {
            RaiseMeasureInvalidated();
        }

        private void Content_MeasureInvalidated(object sender, System.EventArgs e)
        {
            RaiseMeasureInvalidated();
        }

        private void RaiseMeasureInvalidated()
        {
            // Does nothing while either the native control or the element is missing. Otherwise it
            // clears the native size cache, invalidates this renderer's UWP measure and then
            // invalidates the Forms view.
            if (Control != null && Element != null)
            {
                Control.ResetSizeCache();
                InvalidateMeasure();           
                Element.InvalidateFormsView();
            }
        }

        /// <summary>
        /// Each call adds one subscription, which is why callers that replace a view unhook the
        /// previous one first. For example, a DynamicSizeMode holding both Header and Expanded
        /// wires the header and the content during setup.
        /// </summary>
        private void WireMeasureInvalidate(bool isHeader)
        {
            if (isHeader)
            {
                // The header follows the Header flag and the content follows the Expanded flag;
                // with neither flag set, child size changes do not trigger a new measure.
                if (Element.Header != null && Element.DynamicSizeMode.HasFlag(DynamicSizeMode.Header))
                {
                    Element.Header.MeasureInvalidated += Header_MeasureInvalidated;
                }
            }
            else
            {
                if (Element.Content != null && Element.DynamicSizeMode.HasFlag(DynamicSizeMode.Expanded))
                {
                    Element.Content.MeasureInvalidated += Content_MeasureInvalidated;
                }
            }
        }
    }
}
