/*
 * Constants pairing the bold Inter font file with the alias used to reference it.
 */
namespace Jalvoto.Glam.Mobile.Forms.Fonts;

public class InterBoldFont
{
    public const string FontFileName = "Inter-Bold.ttf";
    public const string FontAlias = $"Inter-Bold";
}
