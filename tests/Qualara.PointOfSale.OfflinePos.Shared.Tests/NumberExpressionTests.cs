/*
 * Checks that NumberExpression.Evaluate handles sums with comma or point decimals, spaces,
 * brackets and a leading sign, returns null for text it cannot read, and that EvaluateWhole
 * accepts only whole results.
 */
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.Shared.Tests;

public class NumberExpressionTests
{
    /// <summary>
    /// The expected values are parsed with the invariant culture so they do not depend on the
    /// machine's culture. In "1.234,50" the point is read as a thousands separator.
    /// </summary>
    [Theory]
    [InlineData("2*12,50", "25")]
    [InlineData("1.234,50", "1234.5")]
    [InlineData("12.5", "12.5")]
    [InlineData(" (100 - 15) / 2 ", "42.5")]
    [InlineData("-3+5*2", "7")]
    public void Reads_sums_in_Danish_or_point_notation(string text, string expected) =>
        Assert.Equal(decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture), NumberExpression.Evaluate(text));

    /// <summary>
    /// "1/0" is rejected rather than throwing, and "1,2,3" fails because it has more than one
    /// comma.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData("abc")]
    [InlineData("2*")]
    [InlineData("(1+2")]
    [InlineData("1/0")]
    [InlineData("1,2,3")]
    public void Unreadable_text_gives_no_number(string text) => Assert.Null(NumberExpression.Evaluate(text));

    [Fact]
    public void Whole_numbers_only_when_the_result_is_whole()
    {
        Assert.Equal(3, NumberExpression.EvaluateWhole("6/2"));
        // 10/4 = 2.5 is not whole, so the result is null.
        Assert.Null(NumberExpression.EvaluateWhole("10/4"));
    }
}
