/*
 * Application shell; the constructor loads the layout declared in its paired XAML.
 */
namespace Jalvoto.Glam.Mobile;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
    }
}
