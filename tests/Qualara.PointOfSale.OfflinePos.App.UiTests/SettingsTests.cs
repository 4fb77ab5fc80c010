using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>The settings dialog, opened from the menu.</summary>
public sealed class SettingsTests : PosUi
{
    [Fact]
    public void The_normal_density_chosen_in_the_settings_is_kept()
    {
        var screen = Render<PosScreen>();
        Assert.Contains("pos-compact", screen.Find("div.pos").ClassName);
        Click(screen, "button.pos-menu-handle");
        Click(screen, "button", "Indstillinger");

        Click(screen, "button.pos-settings-tile", "Kasse og sælger");
        Click(screen, ".pos-settings button", "Normal");
        Click(screen, ".pos-settings button.pos-primary", "Luk");

        screen.WaitForAssertion(() => Assert.DoesNotContain("pos-compact", screen.Find("div.pos").ClassName));
        Assert.DoesNotContain("pos-compact", Render<PosScreen>().Find("div.pos").ClassName);
    }
}
