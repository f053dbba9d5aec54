/*
 * Constants pairing the medium Inter font file with its lookup alias.
 */
namespace Jalvoto.Glam.Mobile.Forms.Fonts;

public class InterMediumFont
{
    public const string FontFileName = "Inter-Medium.ttf";
    public const string FontAlias = $"InterMedium";
}
