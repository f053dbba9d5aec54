// Stand-in for FFImageLoading.Maui.CachedImage (FFImageLoading.Compat.Maui package, not served
// here): a MAUI Image that also takes FFImageLoading's "resource://Name" sources (as the app's
// XAML writes them): the image is read from the embedded resource of that name, in whichever loaded
// assembly holds it; when none does, no image is shown.

namespace FFImageLoading.Maui
{
    public class CachedImage : Image
    {
        private const string ResourceScheme = "resource://";

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == SourceProperty.PropertyName
                && Source is UriImageSource uriSource
                && uriSource.Uri?.OriginalString.StartsWith(ResourceScheme, StringComparison.OrdinalIgnoreCase) == true)
            {
                Source = FromResource(uriSource.Uri.OriginalString.Substring(ResourceScheme.Length));
            }
        }

        private static ImageSource FromResource(string resourceName)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                var name = assembly.GetManifestResourceNames()
                    .FirstOrDefault(n => string.Equals(n, resourceName, StringComparison.OrdinalIgnoreCase));
                if (name != null)
                    return ImageSource.FromStream(() => assembly.GetManifestResourceStream(name));
            }
            return null;
        }
    }
}
