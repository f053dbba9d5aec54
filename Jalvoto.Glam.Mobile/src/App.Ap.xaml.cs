namespace Jalvoto.Glam.Mobile;

public partial class App : Application
{
	private sealed partial class ap
	{
	}
}
