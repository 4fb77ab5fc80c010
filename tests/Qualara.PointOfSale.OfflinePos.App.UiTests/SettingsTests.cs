/*
 * Renders the register screen or the setup page through the shared PosUi base, drives them by
 * clicks found by CSS selector and button text, and asserts on the rendered markup. The settings
 * tests open the menu, then the settings dialog, then a tile, in that order, before any setting
 * control can be found. The setup test points the page at the fake gateway and has it answer the
 * store list with HTML.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The settings dialog, opened from the menu, and the setup page.</summary>
public sealed class SettingsTests : PosUi
{
    [Fact]
    public void The_normal_density_chosen_in_the_settings_is_kept()
    {
        var screen = Render<PosScreen>();
        // The screen starts compact, so the later DoesNotContain checks show a change rather than
        // a default.
        Assert.Contains("pos-compact", screen.Find("div.pos").ClassName);
        Click(screen, "button.pos-menu-handle");
        Click(screen, "button", "Indstillinger");

        Click(screen, "button.pos-settings-tile", "Kasse og sælger");
        Click(screen, ".pos-settings button", "Normal");
        Click(screen, ".pos-settings button.pos-primary", "Luk");

        // Waits for the re-render after closing; the second, fresh render then shows the choice
        // outlives the screen instance that made it.
        screen.WaitForAssertion(() => Assert.DoesNotContain("pos-compact", screen.Find("div.pos").ClassName));
        Assert.DoesNotContain("pos-compact", Render<PosScreen>().Find("div.pos").ClassName);
    }

    [Fact]
    public void The_register_settings_gear_names_the_switch_of_the_toolbar()
    {
        // An unanswered route would get a 404, so the settings route answers an empty list for the
        // gear's dialog to load.
        Gateway.Answer("/api/appBuilder/settings/getSettingValuesOnly", "[]");
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-menu-handle");
        Click(screen, "button", "Indstillinger");
        Click(screen, "button.pos-settings-tile", "Kasse og sælger");

        Click(screen, "button.screen-settings-open");

        screen.WaitForAssertion(() => Assert.Equal("Vis værktøjslinjen", screen.Find("label[data-setting=ShowCashRegisterContextButtons]").TextContent.Trim()));
    }

    [Fact]
    public async Task F7_mapped_to_Parker_parks_the_sale_on_the_sale_screen()
    {
        var screen = Render<PosScreen>();
        Click(screen, "button.pos-menu-handle");
        Click(screen, "button", "Indstillinger");
        Click(screen, "button.pos-settings-tile", "Taster");
        // Found and changed in one dispatch: the page may render again in between (its loads).
        await screen.InvokeAsync(() =>
        {
            var f7 = screen.Find("select[data-fkey=F7]");
            f7.Change(f7.QuerySelectorAll("option").First(it => it.TextContent == "Parker").GetAttribute("value"));
        });
        Click(screen, ".pos-settings button.pos-primary", "Luk");
        Click(screen, "button.pos-menu-handle");
        // Retried until the menu item exists, since the menu renders after the handle click.
        screen.WaitForAssertion(() => screen.FindAll("button.pos-menu-item").First(it => it.TextContent.Trim() == "Kasse").Click());
        await screen.InvokeAsync(() => screen.Find("form.pos-search input").Input("5701234000035")); // the sale screen may render again in between (its loads)
        await screen.InvokeAsync(() => screen.Find("form.pos-search").Submit());
        // One line must be on the sale before F7, so an empty list afterwards shows the sale was
        // parked, not never filled.
        screen.WaitForAssertion(() => Assert.Single(screen.FindAll(".pos-line")));

        // Calls the component's key handler directly instead of sending a keyboard event.
        await screen.Instance.OnFunctionKey("F7");

        screen.WaitForAssertion(() => Assert.Empty(screen.FindAll(".pos-line")));
    }

    [Fact]
    public void The_setup_page_shows_an_error_when_the_server_answers_its_stores_with_no_JSON()
    {
        // Set on Routes directly, not through Answer, so the body is raw HTML with no envelope.
        Gateway.Routes["/api/stores"] = () => "<html><body>Router</body></html>";
        var setup = Render<DeviceSetup>(it => it.Add(page => page.InitialAddress, Gateway.Url + "/"));

        Click(setup, "button.pos-primary", "Find butikker");

        setup.WaitForAssertion(() => Assert.StartsWith("Kunne ikke nå serveren", setup.Find("p.pos-error").TextContent));
    }
}
