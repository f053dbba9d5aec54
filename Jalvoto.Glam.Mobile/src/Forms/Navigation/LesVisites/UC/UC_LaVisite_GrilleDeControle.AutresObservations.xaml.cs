/*
 * Creates, in code, a multi-line Editor whose text is bound two-way to the AutresObservations
 * property of its binding context, styled with the Inter font at size 14. Each call to
 * LoadDataTemplate returns a new, independent editor instance.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.PlatformConfiguration;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	public partial class UC_LaVisite_GrilleDeControle : ContentView
	{
		private sealed class AutresObservationsTemplate
		{
			public AutresObservationsTemplate()
			{
			}
			internal object LoadDataTemplate()
			{
				var editor = new Microsoft.Maui.Controls.Editor();
				// Gives each created editor its own name scope, separate from the enclosing
				// view's.
				global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(editor, new global::Microsoft.Maui.Controls.Internals.NameScope());
				// The path resolves against the editor's BindingContext, and TwoWay writes typed
				// text back to that object.
				editor.SetBinding(global::Microsoft.Maui.Controls.Editor.TextProperty, new global::Microsoft.Maui.Controls.Binding("AutresObservations", global::Microsoft.Maui.Controls.BindingMode.TwoWay));
				editor.SetValue(global::Microsoft.Maui.Controls.Editor.FontFamilyProperty, "Inter");
				editor.SetValue(global::Microsoft.Maui.Controls.Editor.FontSizeProperty, 14d);
				editor.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
				editor.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand);
				// With TextChanges, the editor's height grows as the user types more lines.
				editor.SetValue(global::Microsoft.Maui.Controls.Editor.AutoSizeProperty, global::Microsoft.Maui.Controls.EditorAutoSizeOption.TextChanges);
				return editor;
			}
		}
	}
}
