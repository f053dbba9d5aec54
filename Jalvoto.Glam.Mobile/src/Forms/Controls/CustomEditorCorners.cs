/*
 * Adds nothing to Editor; it is a distinct type that styles can target.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomEditorCorners : Editor
{
}
