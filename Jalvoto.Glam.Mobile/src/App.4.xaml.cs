namespace Jalvoto.Glam.Mobile
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
    }
}
