/*
 * Creates a Label whose Text binds to the Statut property of its binding context, converted by a
 * resource looked up first in the owning view and then in the application.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	public partial class UC_LaVisite_GrilleDeControleCHR : global::Microsoft.Maui.Controls.ContentView
	{
		private sealed class StatutLabelTemplate
		{
			internal UC_LaVisite_GrilleDeControleCHR root;

			public StatutLabelTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				var label = new Label();
				// If the key is missing or the resource is not an IValueConverter, converter is
				// null and the binding runs without one.
				var converter = FindResource("eStatutCritereToStringConverter") as IValueConverter;
				label.SetBinding(Label.TextProperty, new Binding("Statut", converter: converter));
				return label;
			}

			private object FindResource(string key)
			{
				// When root is unset, lookup goes straight to the application resources.
				if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
					return value;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				return null;
			}
		}
	}
}
