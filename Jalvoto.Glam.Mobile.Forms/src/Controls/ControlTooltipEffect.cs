/*
 * Routing effect resolving to the platform tooltip effect registered under that name.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    class ControlTooltipEffect : RoutingEffect
    {
        public ControlTooltipEffect() : base("XamarinDocs.TooltipEffect")
        {
        }
    }
}
