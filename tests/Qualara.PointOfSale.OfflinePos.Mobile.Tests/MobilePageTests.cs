/*
 * Renders the phone app's Blazor components with bUnit, using the services AddMobileDevice
 * registers over a temporary folder and a loopback Gateway that returns canned JSON for each
 * answered path. InitializeAsync registers the services and answers the login and current-user
 * calls before any test renders. Each test then renders a page and drives it. DisposeAsync tears
 * down the components, the gateway, the SQLite pools and the folder, in that order.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tests;

/// <summary>The phone app's pages with the services AddMobileDevice joins, against the loopback gateway.</summary>
public sealed class MobilePageTests : BunitContext, IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("mobile-page-tests").FullName;
    private readonly Gateway _gateway = new();

    public Task InitializeAsync()
    {
        // An open-generic null logger lets every ILogger<T> the services ask for resolve without
        // any logging setup.
        Services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        Services.AddMobileDevice(new MobileOptions(_folder) { DefaultGateway = _gateway.Url, DefaultTenant = "acme" });
        // Loose mode makes JavaScript calls from the components return defaults instead of failing
        // the render.
        JSInterop.Mode = JSRuntimeMode.Loose;
        DefaultWaitTimeout = TimeSpan.FromSeconds(30);
        _gateway.Answer("/api/security/authentication/login", """{"resultCode":1,"token":"T1","userInfo":{"id":4,"displayName":"Anna"}}""");
        _gateway.Answer("/api/security/user/getCurrentUser", """{"organizationalUnitId":7}""");
        return Task.CompletedTask;
    }

    [Fact]
    public async Task A_saved_receipt_can_be_put_in_stock_or_taken_back_to_draft()
    {
        _gateway.Answer("/api/financial/purchaseDelivery/getPurchaseDeliveriesPage", """
            {"entries":[{"id":30,"identifier":"PD-30","state":2,"purchaseDeliveryItems":[{"id":301,"order":1,"quantity":4,"price":50,"inventoryItemData":{"productId":1,"displayName":"Kaffe"}}]}]}
            """);
        _gateway.Answer("/api/financial/purchaseOrder/getPurchaseOrdersPage", """{"entries":[]}""");
        await Services.GetRequiredService<SaperaSession>().LogInAsync(_gateway.Url, "acme", "anna", "pw");
        var page = Render<GoodsReceiptPage>();

        // The card only exists once the page has loaded its deliveries asynchronously, so the find
        // and click are retried until they succeed.
        page.WaitForAssertion(() => page.Find("button.mobile-card").Click());

        var buttons = page.FindAll(".mobile-card-actions button").Select(it => it.TextContent).ToList();
        Assert.Equal(["Læg på lager", "Tilbage til kladde"], buttons);
    }

    [Fact]
    public void Logging_in_again_after_logging_off_shows_the_home_page()
    {
        var app = Render<MobileApp>();

        // Two rounds check that logging off leaves nothing behind that keeps a second login from
        // reaching the home page.
        for (var round = 0; round < 2; round++)
        {
            app.WaitForAssertion(() => app.Find("form.mobile-login"));
            app.Find("input[autocomplete=username]").Change("anna");
            app.Find("input[type=password]").Change("pw");
            app.Find("form.mobile-login").Submit();
            app.WaitForAssertion(() => app.FindAll(".mobile-home .mobile-tile").Single(it => it.TextContent.Contains("Log af")).Click());
        }
    }

    public new async Task DisposeAsync()
    {
        await base.DisposeAsync();
        _gateway.Dispose();
        // Pooled SQLite connections keep the database files open; clearing the pools first lets
        // the folder be deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }
}
