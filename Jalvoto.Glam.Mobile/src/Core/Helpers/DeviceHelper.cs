namespace Jalvoto.Glam.Mobile.Core.Helpers;

/// <summary>
/// Dimensions de la fenêtre de l'application, mises à jour par la vue de navigation à chaque redimensionnement.
/// </summary>
public static class DeviceHelper
{
    public static double Width { get; private set; }
    public static double Height { get; private set; }

    public static void UpdateDimensions(double width, double height)
    {
        Width = width;
        Height = height;
    }
}
