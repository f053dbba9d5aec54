using Syncfusion.XForms.Accordion;
using Syncfusion.XForms.UWP.Accordion;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

[assembly: ExportRenderer(typeof(Syncfusion.XForms.Accordion.SfAccordion), typeof(AccordionRenderer))]
namespace Syncfusion.XForms.UWP.Accordion
{
    /// <summary>
    /// Class for Sf Accordion Renderer
    /// </summary>
    public class SfAccordionRenderer
    {
        /// <summary>
        /// Initialize the native renderer for accordion
        /// </summary>
        public static void Init()
        {
            // Creating an instance keeps the renderer type referenced so it survives linking and
            // the export attribute can find it.
            var instance = new AccordionRenderer();
        }
    }
}
