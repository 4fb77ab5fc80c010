/*
 * Register screen checks. Three typed letters list products with no Enter. Betal opens the pay
 * menu. A long press on a search hit opens that product's menu, whose availability action shows
 * the product.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The register's search box and its pay menu.</summary>
public sealed class RegisterMenuTests : PosUi
{
    [Fact]
    public void Three_typed_letters_list_the_products_found_without_Enter()
    {
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-tab", "Varer");

        // There is only an Input and no Submit: three letters are enough to start the search.
        screen.Find("form.pos-search input").Input("kan");

        screen.WaitForAssertion(() => Assert.Equal(["Kanelsnegl"], screen.FindAll(".pos-hit-name").Select(it => it.TextContent)));
    }

    [Fact]
    public void Betal_opens_only_the_payment_menu()
    {
        var screen = Render<PosScreen>();

        Click(screen, "button.pos-pay", "Betal");

        screen.WaitForElement(".pos-pay-menu");
        // Exactly one .pos-more-menu element is present once the pay menu shows.
        Assert.Single(screen.FindAll(".pos-more-menu"));
    }

    [Fact]
    public void A_long_press_on_a_product_tile_opens_its_menu()
    {
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-tab", "Varer");
        screen.Find("form.pos-search input").Input("kaffe");
        screen.Find("form.pos-search").Submit();

        screen.WaitForAssertion(() => screen.Find(".pos-hit").ContextMenu());

        screen.WaitForAssertion(() => Assert.Equal("Kaffe, stor", screen.Find(".pos-context-menu h2").TextContent));
        // While the product menu is open, the products list is not rendered.
        Assert.Empty(screen.FindAll(".pos-products"));
        Click(screen, ".pos-context-menu button", "Tilgængelig");
        screen.WaitForAssertion(() => Assert.Equal("Kaffe, stor", screen.Find(".pos-availability-dialog .pos-muted").TextContent));
    }
}
