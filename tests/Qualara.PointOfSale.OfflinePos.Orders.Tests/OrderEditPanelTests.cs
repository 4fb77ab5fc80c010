/*
 * Renders OrderEditPanel with bUnit for sales order 12 against a loopback Gateway, with every
 * lookup the panel makes answered, mostly empty. The test changes the subject, adds a product
 * picked from the search results and saves. It then checks that the panel sent an updateSalesOrder
 * and an addProductToSalesOrder request, passed the saved order with both lines to OnSaved and
 * showed no error.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders.Tests;

public sealed class OrderEditPanelTests : BunitContext
{
    private readonly Gateway _gateway = new();
    private readonly string _folder = Directory.CreateTempSubdirectory("orderpanel").FullName;

    [Fact]
    public void The_order_screen_opens_an_order_and_saves_a_changed_field_and_an_added_product()
    {
        // The one order type has id 3, the type the order from Order() carries.
        _gateway.Answer("/api/financial/salesOrderType/getSalesOrderTypes",
            """[{"key":3,"resultCode":0,"value":{"id":3,"displayName":"Værksted","allowedTaskTypes":[],"fields":[]}}]""");
        _gateway.Answer("/api/financial/actionCode/getAllActionCodes", "[]");
        _gateway.Answer("/api/financial/salesOrder/getSalesOrder", OrderEditingTests.Order("Cykel"));
        _gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", "[]");
        _gateway.Answer("/api/scheduling/taskType/getTaskTypes", "[]");
        _gateway.Answer("/api/financial/salesOrderType/getSalesOrderEditLayout", """{"resultCode":0,"value":null}""");
        _gateway.Answer("/api/financial/salesOrderProductRule/getMatchingSalesOrderProductRules", "[]");
        _gateway.Answer("/api/security/organizationalUnit/getAccessibleOrganizationalUnits", """[{"id":7,"displayName":"Butik"}]""");
        _gateway.Answer("/api/accounting/paymentTerm/getPaymentTerms", "[]");
        _gateway.Answer("/api/inventory/productInstance/getProductInstancePage", """{"entries":[]}""");
        _gateway.Answer("/api/financial/salesOrder/updateSalesOrder", """{"code":1}""");
        _gateway.Answer("/api/financial/salesOrder/addProductToSalesOrder",
            """{"salesOrderItems":[{"id":101,"quantity":1,"itemCurrency":{"currencyId":1,"rate":100},"inventoryItemData":{"productId":9}}]}""");
        // FieldStyle and PriceDisplay share one LocalCache on a SQLite file in the temporary
        // folder.
        var stall = new UiStall(TimeProvider.System);
        var cache = new LocalCache(Path.Combine(_folder, "cache.db"), TimeProvider.System, stall);
        Services.AddSingleton(new Texts(() => Texts.Danish, _ => { }));
        Services.AddSingleton(new FieldStyle(cache));
        Services.AddSingleton(new PriceDisplay(cache));
        JSInterop.Mode = JSRuntimeMode.Loose;
        var session = Gateway.Session(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", null, null, null, 7), out _);
        OrderEdit? saved = null;

        // ProductSearch returns the same single hit, product 9, whatever is typed, and customer
        // search finds nothing.
        var panel = Render<OrderEditPanel>(ps => ps
            .Add(it => it.Editing, new OrderEditing(session, new LocalOrderCache(cache)))
            .Add(it => it.OrderId, 12)
            .Add(it => it.OrganizationalUnitId, 7)
            .Add(it => it.CustomerSearch, _ => [])
            .Add(it => it.ProductSearch, _ => [new ProductHit(9, null, "Kæde", null, "K1", 199m, 4, false)])
            .Add(it => it.ProductName, _ => "")
            .Add(it => it.OnSaved, order => saved = order));
        // The heading carrying SO-12 marks the order as loaded; loading is asynchronous, so the
        // check is retried.
        panel.WaitForAssertion(() => Assert.Contains("SO-12", panel.Find("h2").TextContent), TimeSpan.FromSeconds(30));

        // The subject field is found by its rendered value.
        panel.FindAll("input").Single(it => it.GetAttribute("value") == "Cykel").Change("Cykel med ny kæde");
        panel.Find("input.ord-product-search").Input("kæde");
        panel.WaitForAssertion(() => panel.Find("button.pos-history-row").Click(), TimeSpan.FromSeconds(30));
        panel.Find("button.ord-save").Click();

        panel.WaitForAssertion(() => Assert.NotNull(saved), TimeSpan.FromSeconds(30));
        Assert.Contains(_gateway.Requests, it => it.Path.EndsWith("/updateSalesOrder") && it.Body.Contains("Cykel med ny kæde"));
        Assert.Contains(_gateway.Requests, it => it.Path.EndsWith("/addProductToSalesOrder") && it.Body.Replace(" ", "").Contains("\"id\":{\"value\":9}"));
        Assert.Equal([100, 101], saved!.Lines.Select(it => it.Id));
        // Joining the error texts makes any error the panel shows appear in the failure message.
        Assert.Equal("", string.Join("|", panel.FindAll(".pos-error").Select(it => it.TextContent)));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _gateway.Dispose();
        // Clearing the SQLite pools releases the cache file so the folder can be deleted.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, true);
    }
}
