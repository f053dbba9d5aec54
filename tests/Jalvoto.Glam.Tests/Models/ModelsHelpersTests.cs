/*
 * Checks the helpers for password hashing, phone formatting and French date parsing. A stored hash
 * is a colon-separated string that starts with its iteration count, so Verify can check hashes
 * made with different counts.
 */
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Models.Helpers;

namespace Jalvoto.Glam.Tests.Models;

/// <summary>The password and text rules of Jalvoto.Glam.Models that sign-in and the forms rest on.</summary>
public class ModelsHelpersTests
{
    [Fact]
    public void Hash_then_Verify_accepts_the_password_and_refuses_another()
    {
        var hash = CryptHelper.Hash("Secret#2024");

        Assert.StartsWith("100000:", hash);
        Assert.True(CryptHelper.Verify("Secret#2024", hash));
        Assert.False(CryptHelper.Verify("secret#2024", hash));
        // A stored value with no colon separator is refused with false.
        Assert.False(CryptHelper.Verify("Secret#2024", "pas-de-separateur"));
        // A password stored with the earlier count of 1000 still verifies.
        Assert.True(CryptHelper.Verify("Secret#2024", "1000:V9T8aJnLH9auwYcF/gx1CZx/qY0cD+8ceg==:cYU0nXehoH4y+e5qyd7HorVoUlM4kGww"));
    }

    [Theory]
    [InlineData("01.23.45.67.89", "01 23 45 67 89")]
    [InlineData("+33 1 23 45 67 89", "+33 1 23 45 67 89")]
    [InlineData("abc", "abc")]
    public void ToPhoneNumber_formats_french_numbers_and_leaves_others(string saisie, string attendu)
    {
        // Digits grouped by dots come out grouped by spaces; already spaced international numbers
        // and text that is not a number come back unchanged.
        Assert.Equal(attendu, saisie.ToPhoneNumber());
    }

    [Fact]
    public void ToFrenchDate_reads_day_first_and_gives_null_on_bad_text()
    {
        // The first number is read as the day and the second as the month.
        Assert.Equal(new DateTime(2024, 4, 3), "03/04/2024".ToFrenchDate());
        Assert.Null("pas une date".ToFrenchDate());
    }
}
