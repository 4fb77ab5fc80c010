/*
 * Tests finding things from the register: a product by name, a sale by a code typed in the search
 * box, a customer for the sale, a gift card in the voucher dialog, and a product card switched by
 * a scan. Each test answers only the gateway paths it needs. The product searches run against the
 * catalogue PosUi synced from the sample store, so "kaffe" and the scanned barcode resolve with no
 * gateway answer.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>Looking up a product at the register, a customer for the sale and a gift card to pay with.</summary>
public sealed class LookupTests : PosUi
{
    [Fact]
    public void A_product_is_found_by_name_in_the_register_search()
    {
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-tab", "Varer");

        screen.Find("form.pos-search input").Input("kaffe");
        screen.Find("form.pos-search").Submit();

        screen.WaitForAssertion(() => Assert.Equal(["Kaffe, stor"], screen.FindAll(".pos-hit-name").Select(it => it.TextContent)));
    }

    [Fact]
    public void A_receipt_code_in_the_search_box_opens_the_sale()
    {
        // These answer the three calls the "?S6" search leads to: finding the sale by its number,
        // loading the sale, and its returnable items, which come back empty.
        Gateway.Answer("/api/pos/sale/getSaleByNumericIdentifier", """{"resultCode":0,"value":{"id":6,"identifier":"6","completedAt":"2026-01-02T10:00:00.000+01:00"}}""");
        Gateway.Answer("/api/pos/sale/getSale", """{"resultCode":0,"value":{"id":6,"identifier":"6","items":[],"regularPayments":[]}}""");
        Gateway.Answer("/api/pos/sale/getSaleReturnItemsPage", """{"entries":[]}""");
        var screen = Render<PosScreen>();

        screen.Find("form.pos-search input").Input("?S6");
        screen.Find("form.pos-search").Submit();

        screen.WaitForAssertion(() => Assert.Equal("Salg 6", screen.Find(".pos-sale-detail h2").TextContent));
    }

    [Fact]
    public void A_customer_is_looked_up_for_the_sale()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage",
            """{"entries":[{"id":7,"personFieldset":{"firstName":"Jens","lastName":"Hansen"},"phones":[{"phone":{"number":"20304050"}}]}],"overallEntryCount":1}""");
        // Once the register has been online, the customer list also asks for the debtor categories.
        Gateway.Answer("/api/accounting/debtorCategory/getDebtorCategoriesByOrganizationalUnit", "[]");
        var screen = Render<PosScreen>();

        Click(screen, "button.pos-add-customer");

        // The row's name joins firstName and lastName from the actor page answer.
        screen.WaitForAssertion(() => Assert.Contains("Jens Hansen", screen.Find(".pos-customer-row").TextContent));
    }

    [Fact]
    public void A_gift_card_typed_in_is_looked_up_by_one_press_on_Find()
    {
        var dialog = Render<VoucherDialog>(it => it.Add(p => p.Kind, VoucherKind.GiftCard)
            .Add(p => p.Option, new PaymentOption("GiftCard", "Gavekort", Accounting.Web.ServiceClients.PaymentOptionType.GiftCard, 3, false))
            .Add(p => p.StoreOu, 1));

        dialog.Find("form input").Input("1001");
        // The Find button must already be enabled after a single Input, before any submit, because
        // the test relies on one press.
        Assert.False(dialog.Find("form button[type=submit]").HasAttribute("disabled"));
        dialog.Find("form").Submit();

        dialog.WaitForAssertion(() => Assert.Contains("500", dialog.Find(".pos-voucher .pos-total").TextContent));
    }

    [Fact]
    public async Task A_barcode_scanned_on_the_products_page_opens_its_card()
    {
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-tab", "Varer");
        screen.Find("form.pos-search input").Input("kaffe");
        screen.Find("form.pos-search").Submit();
        // ContextMenu raises the long-press menu. It sits inside the retry because the hit list
        // fills in only after the search finishes.
        screen.WaitForAssertion(() => screen.Find(".pos-hit").ContextMenu());
        Click(screen, ".pos-context-menu button", "Åben produkt");
        screen.WaitForAssertion(() => Assert.Equal("Kaffe, stor", screen.Find(".pos-product-hero-text h3").TextContent));

        // InvokeAsync runs OnScanned on the renderer's dispatcher, as a scanner event would
        // arrive. The open product card then switches to the scanned product.
        await screen.InvokeAsync(() => screen.Instance.OnScanned("5701234000028"));

        screen.WaitForAssertion(() => Assert.Equal("Te", screen.Find(".pos-product-hero-text h3").TextContent));
    }
}
