/*
 * Switches the shared Texts service to English before anything renders. It then checks one English
 * string each on the register screen, its keys settings page, the device setup page and the
 * message dialog. All four read the language chosen on that one service.
 */
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>Indstillinger → English: the texts come from the English resource that Texts loads.</summary>
public sealed class LanguageTests : PosUi
{
    [Fact]
    public void With_English_chosen_the_register_its_keys_page_the_setup_page_and_the_message_dialog_read_in_English()
    {
        // This is set before the first Render, so every component below draws in English from its
        // first render.
        Services.GetRequiredService<Texts>().Language = Texts.English;

        var screen = Render<PosScreen>();
        Assert.Equal("Scan barcode or search product", screen.Find("form.pos-search input").GetAttribute("placeholder"));
        screen.WaitForAssertion(() => Assert.Contains(screen.FindAll("button.pos-more"), it => it.TextContent.Contains("More")));
        Click(screen, "button.pos-menu-handle");
        Click(screen, "button", "Settings");
        Click(screen, "button.pos-settings-tile", "Keys");
        Assert.Contains(screen.FindAll("select[data-fkey=F1] option"), it => it.TextContent == "Park");
        Assert.Equal("Set up the tablet", Render<DeviceSetup>().Find("h2").TextContent);
        Assert.Equal("Email subject", Render<MessageDialog>(it => it.Add(dialog => dialog.Name, "Jens")).Find("label.pos-label").TextContent);
    }
}
