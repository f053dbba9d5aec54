using Microsoft.UI.Xaml.Controls;
using Syncfusion.XForms.UWP.Core;
using Syncfusion.XForms.UWP.Expander;
using Xamarin.Forms.Platform.UWP;

namespace Syncfusion.XForms.UWP.Expander
{
    /// <summary>
    /// Syncfusion.XForms.UWP.Expander namespace holds the components SfExpander.
    /// </summary>
    public static class SfExpanderRenderer
    {
        /// <summary>
        /// The Init method should be called after calling Xamarin.Forms.Init().
        /// </summary>
        public static void Init()
        {
            // The instance is discarded; creating it keeps the renderer type referenced so the
            // linker does not strip it.
            new ExpanderRenderer();
        }
    }
}
