/*
 * Syncfusion combo box subtype whose drawing is passed straight to the base control, with any
 * exception from base drawing rethrown.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Graphics;
using RectF = Microsoft.Maui.Graphics.RectF;
using ICanvas = Microsoft.Maui.Graphics.ICanvas;
using Syncfusion.Maui.Inputs;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomSyncfusionFieldComboBox : SfComboBox
    {
        public CustomSyncfusionFieldComboBox() : base()
        {
        }

        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            try
            {
                base.OnDraw(canvas, dirtyRect);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so callers see the base failure
                // unchanged.
                throw;
            }
        }
    }
}
