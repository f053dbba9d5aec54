/*
 * Constants pairing the regular Inter font file with its lookup alias.
 */
namespace Jalvoto.Glam.Mobile.Forms.Fonts;

public class InterFont
{
    public const string FontFileName = "Inter.ttf";
    public const string FontAlias = $"Inter";
}
