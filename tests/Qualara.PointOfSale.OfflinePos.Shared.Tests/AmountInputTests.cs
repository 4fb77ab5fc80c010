/*
 * Renders AmountInput with bUnit, binding Value and ValueChanged to a local that counts changes,
 * and checks how the amount is shown and what typed text passes on.
 */
using Bunit;
using Qualara.PointOfSale.OfflinePos.Shared.Components;

namespace Qualara.PointOfSale.OfflinePos.Shared.Tests;

public class AmountInputTests : BunitContext
{
    [Fact]
    public void Shows_the_amount_and_hands_on_what_is_keyed()
    {
        decimal? value = 1234.5m;
        var changes = 0;
        var input = Render<AmountInput>(ps => ps
            .Add(it => it.Value, value)
            .Add(it => it.ValueChanged, (decimal? it) => { value = it; changes++; }));
        // 1234.5 is shown with a comma decimal and two decimals.
        Assert.Equal("1234,50", input.Find("input").GetAttribute("value"));

        input.Find("input").Change("10/3");
        // "10/3" is evaluated and rounded to two decimals: 3.333… becomes 3.33.
        Assert.Equal(3.33m, value);

        // Text that cannot be read keeps the amount; an empty field clears it.
        input.Find("input").Change("abc");
        // The count is still 1, so "abc" raised no change at all.
        Assert.Equal((3.33m, 1), (value, changes));
        input.Find("input").Change("");
        Assert.Null(value);
    }
}
