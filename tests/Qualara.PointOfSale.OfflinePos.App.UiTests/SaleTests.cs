using AngleSharp.Dom;
using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The register: ring up, pay, return, X report.</summary>
public sealed class SaleTests : PosUi
{
    private IRenderedComponent<PosScreen> _screen = null!;

    private IElement Button(string selector, string text) => _screen.FindAll(selector).First(it => it.TextContent.Trim().StartsWith(text));

    /// <summary>Scans a bun and a large coffee into the search box and pays 100 kr. in cash.</summary>
    private void RingUpAndPay()
    {
        _screen = Render<PosScreen>();
        _screen.Find("button.pos-tab").Click();
        foreach (var (barcode, lines) in new[] { ("5701234000035", 1), ("5701234000011", 2) })
        {
            _screen.Find("form.pos-search input").Input(barcode);
            _screen.Find("form.pos-search").Submit();
            _screen.WaitForAssertion(() => Assert.Equal(lines, _screen.FindAll(".pos-line").Count));
        }
        Assert.Equal("65.00", _screen.Find(".pos-total span:last-child").TextContent);

        Button("button.pos-grid-button", "Kontant").Click();
        Assert.Empty(_screen.FindAll(".pos-overlay h2"));
        Button(".pos-payment .pos-cash button", "100").Click();
        File.WriteAllText("/tmp/posscreen.html", _screen.Markup);
        Assert.Equal("-35.00", _screen.Find(".pos-payment-due strong").TextContent);
        Button(".pos-payment button.pos-primary", "Afslut salg").Click();
        _screen.WaitForElement("#pos-receipt");
    }

    [Fact]
    public void A_sale_is_rung_up_and_paid_in_cash_into_the_outbox()
    {
        RingUpAndPay();

        Assert.Equal(1L, Device.Sync.Unsent);
        Assert.Contains("Byttepenge kr.:              -35,00", _screen.Find("#pos-receipt").TextContent);
    }

    [Fact]
    public void The_x_report_shows_the_days_cash_sales()
    {
        RingUpAndPay();
        Button(".pos-receipt-dialog button", "Ny ekspedition").Click();

        Button("button.pos-grid-button", "X-rapport").Click();

        var x = _screen.Find("#pos-receipt").TextContent;
        Assert.Contains("Kontant (1)", x);
        Assert.Contains("65,00", x);
    }
}
