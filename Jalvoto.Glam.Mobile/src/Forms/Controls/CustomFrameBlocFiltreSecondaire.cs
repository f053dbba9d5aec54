/*
 * Inherits the four corner-radius properties of CustomFrameCorners and adds nothing.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameBlocFiltreSecondaire : CustomFrameCorners
{
}
