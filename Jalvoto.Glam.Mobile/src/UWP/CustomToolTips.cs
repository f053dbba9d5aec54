#if __WINDOWS__
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives; // Pour PlacementMode
using Microsoft.UI.Xaml.Controls;            // Pour ToolTip
using Microsoft.Maui.Controls.Platform;
using Jalvoto.Glam.Mobile.Forms.Controls;       // Pour TooltipEffect, TooltipPosition


[assembly: ResolutionGroupName("Jalvoto.Glam.Mobile.Effects")]
[assembly: ExportEffect(typeof(Jalvoto.Glam.Mobile.UWP.CustomToolTips), nameof(Jalvoto.Glam.Mobile.UWP.CustomToolTips))]
namespace Jalvoto.Glam.Mobile.UWP
{
    public class CustomToolTips : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is FrameworkElement elementUI)
            {
                var toolTip = new ToolTip
                {
                    Content = TooltipEffect.GetText(Element)
                };

                var position = TooltipEffect.GetPosition(Element);

                switch (position)
                {
                    case TooltipPosition.Bottom:
                        toolTip.Placement = PlacementMode.Bottom;
                        break;
                    case TooltipPosition.Top:
                        toolTip.Placement = PlacementMode.Top;
                        break;
                    case TooltipPosition.Left:
                        toolTip.Placement = PlacementMode.Left;
                        break;
                    case TooltipPosition.Right:
                        toolTip.Placement = PlacementMode.Right;
                        break;
                    default:
                        return;
                }

                ToolTipService.SetToolTip(elementUI, toolTip);
            }
            else
            {
                return;
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
#endif
