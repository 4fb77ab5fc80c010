using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The register's header and menu, as PosScreen fills them.</summary>
public sealed class HeaderTests : PosUi
{
    [Fact]
    public void The_header_and_menu_show_the_screens_values()
    {
        var screen = Render<PosScreen>();

        // On the first page there is nothing to go back to.
        Assert.Empty(screen.FindAll(".pos-back-button"));
        Click(screen, "button.pos-profile-button");
        Assert.Equal("light", screen.Find(".pos-profile-theme-on").GetAttribute("data-theme"));
        Click(screen, "button.pos-menu-handle");
        screen.WaitForAssertion(() => Assert.Contains("Salgsordrer", screen.Markup));
        Assert.DoesNotContain("_salesOrdersCaption", screen.Markup);
    }
}
