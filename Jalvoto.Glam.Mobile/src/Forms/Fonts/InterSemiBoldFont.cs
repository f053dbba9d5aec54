/*
 * Constants pairing the semibold Inter font file with its lookup alias.
 */
namespace Jalvoto.Glam.Mobile.Forms.Fonts;
public class InterSemiBoldFont
{
    public const string FontFileName = "Inter-SemiBold.ttf";
    public const string FontAlias = $"Inter-SemiBold";
}
