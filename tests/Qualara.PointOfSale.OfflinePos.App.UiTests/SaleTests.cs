/*
 * Drives whole sales on the register screen against the synced sample store and the test gateway:
 * paying in cash and by card, returns, refund coupons, receipt mail, resuming a reservation, the
 * sales history's scope tabs and the X report. RingUpAndPay and ScanBun share the rendered screen
 * in _screen. Completed sales are checked through Device.Sync.Unsent, which here rises by one for
 * each sale or return.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The register: ring up, pay, return, X report.</summary>
public sealed class SaleTests : PosUi
{
    private IRenderedComponent<PosScreen> _screen = null!;

    /// <summary>
    /// This hides the base helper so tests need not pass _screen. It keeps the base helper's retry
    /// on re-rendered elements.
    /// </summary>
    private void Click(string selector, string text = "") => Click(_screen, selector, text);

    /// <summary>Scans a bun and a large coffee into the search box and pays 100 kr. in cash.</summary>
    private void RingUpAndPay()
    {
        _screen = Render<PosScreen>();
        Click("button.pos-tab", "Varer");
        // Each scan must add exactly one line, so the expected count is 1 and then 2. Waiting for
        // it keeps the second barcode from being typed before the first is in the basket.
        foreach (var (barcode, lines) in new[] { ("5701234000035", 1), ("5701234000011", 2) })
        {
            _screen.Find("form.pos-search input").Input(barcode);
            _screen.Find("form.pos-search").Submit();
            _screen.WaitForAssertion(() => Assert.Equal(lines, _screen.FindAll(".pos-line").Count));
        }
        // The bun's 30.00 plus the large coffee's 35.00 gives 65.00. The total shows a dot, while
        // receipts show a comma.
        Assert.Equal("65.00", _screen.Find(".pos-total span:last-child").TextContent);

        Click("button.pos-grid-button", "Kontant");
        _screen.WaitForElement(".pos-payment");
        Assert.Empty(_screen.FindAll(".pos-overlay h2"));
        Click(".pos-payment .pos-cash button", "100");
        // 100 covers 65.00, so the due label turns to Betalt before Afslut salg is pressed.
        _screen.WaitForAssertion(() => Assert.Equal("Betalt", _screen.Find(".pos-payment-due span").TextContent));
        Click(".pos-payment button.pos-primary", "Afslut salg");
        _screen.WaitForElement("#pos-receipt");
    }

    /// <summary>Scans a bun (30,00) into the search box.</summary>
    private void ScanBun()
    {
        _screen.Find("form.pos-search input").Input("5701234000035");
        _screen.Find("form.pos-search").Submit();
        _screen.WaitForAssertion(() => Assert.Single(_screen.FindAll(".pos-line")));
    }

    [Fact]
    public void Kort_from_the_pay_menu_does_not_pay_the_next_sale()
    {
        _screen = Render<PosScreen>();
        ScanBun();
        Click("button.pos-pay", "Betal");
        // The card option from the pay menu settles this sale. The test then checks that the
        // choice does not carry over to the next sale.
        Click(".pos-pay-menu button", "Kort");
        Click(".pos-payment button.pos-primary", "Afslut salg");
        Click(".pos-receipt-dialog button", "Ny ekspedition");
        ScanBun();

        Click("button.pos-grid-button", "Kontant");

        _screen.WaitForElement(".pos-payment");
        // Mangler means an amount is still due, so the second sale was not paid by a card choice
        // left over from the first.
        Assert.Equal("Mangler", _screen.Find(".pos-payment-due span").TextContent);
    }

    [Fact]
    public void Kontant_from_the_pay_menu_counts_in_the_x_reports_drawer()
    {
        _screen = Render<PosScreen>();
        _screen.Find("form.pos-search input").Input("5701234000011");
        _screen.Find("form.pos-search").Submit();
        Click(".pos-line");
        // Opening the line and choosing 5 % gives 35.00 × 0.95 = 33.25.
        Click(".pos-dialog .pos-cash button", "5 %");
        Click(".pos-dialog button.pos-primary");
        Assert.Equal("33.25", _screen.Find(".pos-total span:last-child").TextContent);
        Click("button.pos-pay", "Betal");
        Click(".pos-pay-menu button", "Kontant");
        // Kontant from the pay menu completes the sale straight to the receipt dialog, with no
        // payment panel.
        Click(".pos-receipt-dialog button", "Ny ekspedition");

        Click("button.pos-grid-button", "X-rapport");

        // The drawer reads 33,50, not the 33,25 total, and the pattern pins that exact figure. The
        // spaces before the amount may vary.
        Assert.Matches(@"Kontant i skuffen \(bevægelse\): *33,50", _screen.Find("#pos-receipt").TextContent);
    }

    [Fact]
    public void The_receipt_of_a_completed_sale_mails_it()
    {
        // The online sales page maps the completed sale to server id 41. The mail request must
        // carry that id along with the address.
        Gateway.Answer("/api/pos/sale/getSalesPage", """{"entries":[{"id":41,"identifier":"1","offlineIdentifier":"1"}],"overallEntryCount":1}""");
        Gateway.Answer("/api/pos/sale/sendSaleReceiptEmail", """{"resultCode":1}""");
        RingUpAndPay();

        Click(".pos-receipt-dialog button", "Send pr. mail");
        _screen.Find("[data-test=receipt-mail-email]").Change("kunde@example.com");
        Click("[data-test=receipt-mail-send]");

        _screen.WaitForAssertion(() => Assert.Equal("Kvitteringen er sendt.", _screen.Find("[data-test=receipt-mail-message]").TextContent));
        Assert.Contains(Gateway.Requests, it => it.Path.EndsWith("/sendSaleReceiptEmail") && it.Body.Contains("41") && it.Body.Contains("kunde@example.com"));
    }

    [Fact]
    public void Denne_kasse_asks_for_this_registers_sales_and_Hele_butikken_for_the_stores()
    {
        Gateway.Answer("/api/pos/sale/getSalesPage", """{"entries":[],"overallEntryCount":0}""");
        var page = Render<SalesHistoryPage>(it => it.Add(p => p.OnOpenSale, _ => { }));
        // Switching to the Sapera tab fetches with its first scope, whose request carries
        // cashRegisterIds. Hele butikken then fetches again without that filter.
        Click(page, "button.pos-tab", "Sapera");
        page.WaitForAssertion(() => Assert.Contains("cashRegisterIds", Gateway.Requests.Last(it => it.Path.EndsWith("/getSalesPage")).Body));

        Click(page, "button.pos-tab", "Hele butikken");

        page.WaitForAssertion(() => Assert.DoesNotContain("cashRegisterIds", Gateway.Requests.Last(it => it.Path.EndsWith("/getSalesPage")).Body));
    }

    [Fact]
    public async Task A_fetch_from_Sapera_answered_after_going_back_to_Denne_enhed_leaves_the_devices_list()
    {
        // This holds the getSalesPage answer until it is released, so the online fetch is still
        // pending when the tab changes.
        using var answer = new ManualResetEventSlim();
        Gateway.Answer("/api/pos/sale/getSalesPage", () =>
        {
            answer.Wait(TimeSpan.FromSeconds(30));
            return """{"entries":[{"id":9,"identifier":"4711","completedAt":"2026-01-02T10:00:00.000+01:00"}],"overallEntryCount":1}""";
        });
        var page = Render<SalesHistoryPage>(it => it.Add(p => p.OnOpenSale, _ => { }));
        var online = page.FindAll("button.pos-tab").First(it => it.TextContent == "Sapera").ClickAsync(new());
        // The click's task is left unawaited, and this waits until the request has reached the
        // gateway. That way the tab switch below happens mid-fetch, not before the fetch starts.
        Assert.True(SpinWait.SpinUntil(() => Gateway.Requests.Any(it => it.Path.EndsWith("/getSalesPage")), TimeSpan.FromSeconds(30)));
        Click(page, "button.pos-tab", "Denne enhed");

        answer.Set();
        // The late answer with sale 4711 arrives after Denne enhed is shown. The device's empty
        // list must stay, and 4711 must not appear.
        await online;

        page.WaitForAssertion(() => Assert.Contains("Der er ingen salg på denne enhed endnu.", page.Markup));
        Assert.DoesNotContain("4711", page.Markup);
    }

    [Fact]
    public void A_sale_is_returned_from_the_sales_history_and_paid_back_in_cash()
    {
        RingUpAndPay();
        Click(".pos-receipt-dialog button", "Ny ekspedition");

        Click("button.pos-more", "Mere");
        Click("button", "Returnering af salg");
        Click(".pos-history-row", "1");
        Click("button", "Vælg alle");
        // Both lines are chosen, so the return covers 2 items and totals -65.00.
        Click("button.pos-primary", "Returnér 2 stk.");
        _screen.WaitForAssertion(() => Assert.Equal("-65.00", _screen.Find(".pos-total span:last-child").TextContent));
        Click("button.pos-grid-button", "Kontant");
        Click(".pos-payment .pos-cash button", "Præcist");
        _screen.WaitForElement("#pos-receipt");

        // One unsent entry is for the sale and one for the return.
        Assert.Equal(2L, Device.Sync.Unsent);
    }

    [Fact]
    public async Task A_used_refund_coupon_prints_no_coupon_slip()
    {
        // Issues a 25 kr. refund coupon before the screen renders. Its number is typed below after
        // the ?R prefix.
        var coupon = await Services.GetRequiredService<VoucherClient>().IssueCouponAsync(Guid.NewGuid(), 25m, Guid.NewGuid(), "Retur");
        _screen = Render<PosScreen>();
        ScanBun();
        await _screen.InvokeAsync(() => _screen.Find("form.pos-search input").Input($"?R{coupon.Number}"));
        await _screen.InvokeAsync(() => _screen.Find("form.pos-search").Submit());
        Click(".pos-dialog button.pos-primary", "Brug 25");
        // Using the 25 against the 30.00 bun leaves 5.00 to pay.
        _screen.WaitForAssertion(() => Assert.Contains("5.00", _screen.Find(".pos-payment-due").TextContent));
        Click(".pos-payment .pos-cash button", "Præcist");

        _screen.WaitForElement("#pos-receipt");
        // The coupon was used as payment, so the receipt lacks the Tilgodeseddelnr. line that a
        // coupon slip would carry.
        Assert.DoesNotContain("Tilgodeseddelnr.", _screen.Find("#pos-receipt").TextContent);
    }

    [Fact]
    public void The_x_report_shows_the_days_cash_sales_and_the_drawer_less_a_cash_payout()
    {
        RingUpAndPay();
        Click(".pos-receipt-dialog button", "Ny ekspedition");
        Click("button.pos-more", "Mere");
        Click("button", "Udbetaling fra kassen");
        _screen.Find(".pos-dialog input.amount-input").Change("20");
        _screen.Find(".pos-dialog input[data-scan]").Input("Mælk");
        Click(".pos-dialog button.pos-primary", "Registrér udbetaling");
        Click(".pos-receipt-dialog button", "Ny ekspedition");

        Click("button.pos-grid-button", "X-rapport");

        var x = _screen.Find("#pos-receipt").TextContent;
        Assert.Contains("Kontant (1)", x);
        Assert.Contains("65,00", x);
        // The drawer movement is the 65,00 cash sale less the 20,00 payout, giving 45,00. Kontant
        // (1) counts the one cash sale.
        Assert.Matches(@"Kontant i skuffen \(bevægelse\): *45,00", x);
    }

    [Fact]
    public async Task A_card_payment_asks_the_terminal_under_the_sales_own_operation_id()
    {
        // A Worldline terminal (API v2) on loopback that approves at once and keeps the operation ids it is sent.
        var free = new TcpListener(IPAddress.Loopback, 0);
        // Binding port 0 lets the OS pick a free loopback port. The port is then freed for
        // HttpListener, which needs a fixed port in its prefix.
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using var listener = new HttpListener { Prefixes = { $"http://127.0.0.1:{port}/" } };
        listener.Start();
        var operations = new List<string>();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var path = context.Request.Url!.AbsolutePath;
                // Each POST records its operationId query value. The list is locked because the
                // listener loop and the test read it on different threads.
                if (context.Request.HttpMethod == "POST") lock (operations) operations.Add(context.Request.QueryString["operationId"]!);
                var json = path.EndsWith("/status") ? """{"transactionOutcome":"Approved","transactionId":"T-1","cardProductName":"Visa"}""" : null;
                // A /status path gets an approved Visa outcome with 200, any Dialogs path gets
                // 404, and every other request gets 201 with an empty body.
                context.Response.StatusCode = json is null ? (path.Contains("/Dialogs/") ? 404 : 201) : 200;
                // With a length, as the tests' gateway answers (an empty chunked answer can break the kept-alive connection).
                var bytes = System.Text.Encoding.UTF8.GetBytes(json ?? "");
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
        await Services.GetRequiredService<CardTerminal>().ConfigureForTestAsync($"127.0.0.1:{port}", "integration-key", "secret", apiVersion2: true);
        _screen = Render<PosScreen>();
        Click("button.pos-tab", "Varer");
        ScanBun();

        Click("button.pos-grid-button", "Kort");
        _screen.WaitForElement("#pos-receipt");

        // Exactly one POST was made, and its operationId must parse as a GUID in N format (32 hex
        // digits, no hyphens).
        var operation = Assert.Single(operations);
        Assert.True(Guid.TryParseExact(operation, "N", out _), operation);
        Assert.Equal(1L, Device.Sync.Unsent);
        // The receipt names the card product from the status answer, Visa, next to the bun's
        // 30,00.
        Assert.Contains("Kort (Visa) kr.               30,00", _screen.Find("#pos-receipt").TextContent);
    }

    [Fact]
    public async Task Genoptag_puts_a_reservations_lines_in_the_basket()
    {
        // getCurrentUser is answered for the session check below. The sale page lists one sale in
        // state 10 whose one line is a 35 kr. coffee.
        Gateway.Answer("/api/security/user/getCurrentUser", """{"id":1}""");
        Gateway.Answer("/api/pos/sale/getSalesPage", """{"entries":[{"id":9,"identifier":"9","state":10,"completedAt":"2026-01-02T10:00:00.000+01:00"}],"overallEntryCount":1}""");
        Gateway.Answer("/api/pos/sale/getSale", """
            {"resultCode":0,"value":{"id":9,"identifier":"9","state":10,"items":[{"quantity":1,"amount":35,"inventoryData":{"productId":1,"displayName":"Kaffe, stor"}}]}}
            """);
        _screen = Render<PosScreen>();
        await Services.GetRequiredService<RegisterAccess>().Session.CheckAsync();
        Click(".pos-sale-tools button", "Genoptag");

        Click(".resume-reservation");

        // Once resumed, the reservation list closes, its line is in the basket, and no sale detail
        // view is left open.
        _screen.WaitForAssertion(() => Assert.Empty(_screen.FindAll(".resume-reservation")));
        Assert.Equal("Kaffe, stor", _screen.Find(".pos-line .pos-line-name").TextContent);
        Assert.Empty(_screen.FindAll(".pos-sale-detail"));
    }
}
