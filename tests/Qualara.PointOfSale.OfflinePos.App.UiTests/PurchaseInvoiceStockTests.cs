/*
 * Opens the purchase invoices page, picks invoice KF-2 and asks to put its one line into stock. It
 * then checks the quantity offered and the serial-number count.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>A purchase invoice's lines as its page offers them for stock and serial numbers.</summary>
public sealed class PurchaseInvoiceStockTests : PosUi
{
    [Fact]
    public void A_line_not_all_in_stock_offers_the_rest_and_counts_its_serial_numbers()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage", """{"entries":[],"overallEntryCount":0}""");
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoicesPage", """{"entries":[{"purchaseInvoice":{"id":2,"identifier":"KF-2","state":2}}],"overallEntryCount":1}""");
        Gateway.Answer("/api/financial/purchaseInvoice/getPurchaseInvoice", """
            {"resultCode":0,"value":{"id":2,"identifier":"KF-2","state":2,"purchaseInvoiceItems":[
             {"id":41,"order":1,"quantity":5,"deliveredQuantity":2,"price":8,"amount":40,"uuid":"9a1c0c52-3f1e-4a59-9a57-0f6f3c2f8d11",
              "inventoryItemData":{"productId":1,"displayName":"Kaffe","isProductInstanceRequired":true,"instanceRequirement":3},"instanceDrafts":[{"id":7,"serialNumber":"A1"}]}]}}
            """);
        Gateway.Answer("/api/financial/purchaseInvoiceApproval/getPendingPurchaseInvoiceApprovalRequest", """{"resultCode":0,"value":null}""");
        Gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", "[]");
        var page = Render<DocumentsPage>(it => it.Add(p => p.Kind, Online.DocumentKind.PurchaseInvoices));

        Click(page, ".documents-row", "KF-2");
        Click(page, ".documents-line-to-stock");

        // The value attribute is read rather than the text, because the quantity is an input
        // field's starting value.
        page.WaitForAssertion(() => Assert.Equal("3", page.Find(".documents-to-stock-quantity").GetAttribute("value")));
        Assert.Contains("1 af 5 serienumre", page.Find(".documents-serials-count").TextContent);
    }
}
