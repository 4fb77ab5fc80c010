using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>Looking up a product at the register and a customer for the sale.</summary>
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
    public void A_customer_is_looked_up_for_the_sale()
    {
        Gateway.Answer("/api/actors/actor/getActorsPage",
            """{"entries":[{"id":7,"personFieldset":{"firstName":"Jens","lastName":"Hansen"},"phones":[{"phone":{"number":"20304050"}}]}],"overallEntryCount":1}""");
        // Once the register has been online, the customer list also asks for the debtor categories.
        Gateway.Answer("/api/accounting/debtorCategory/getDebtorCategoriesByOrganizationalUnit", "[]");
        var screen = Render<PosScreen>();

        Click(screen, "button.pos-add-customer");

        screen.WaitForAssertion(() => Assert.Contains("Jens Hansen", screen.Find(".pos-customer-row").TextContent));
    }
}
