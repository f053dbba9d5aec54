/*
 * Reuses ExpanderRenderer unchanged; its empty constructor adds no behavior.
 */
namespace Syncfusion.XForms.UWP.Expander
{
    internal class MaterialExpanderRenderer : ExpanderRenderer
    {
        #region constructor
        public MaterialExpanderRenderer()
        {

        }
        #endregion
    }
}
