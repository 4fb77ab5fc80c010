namespace Qualara.PointOfSale.OfflinePos.App.Online;

// One setting a screen offers. DefaultOn reads as whether it starts switched on.
public sealed record ScreenSetting(string Category, string SystemName, string Caption, ScreenSettingKind Kind, bool DefaultOn = false);

/// <summary>
/// An option for a setting whose kind offers a fixed list of choices.
/// </summary>
public sealed record ScreenSettingChoice(int Id, string Name);
