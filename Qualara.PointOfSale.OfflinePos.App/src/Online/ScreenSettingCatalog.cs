using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Settings that can be edited from this app, grouped per screen.
/// </summary>
public static class ScreenSettingSets
{
    private const string SalesOrderCategory = "SalesOrderCategory";
    private const string RegisterCategory = "PosCashRegister";

    /// <summary>
    /// Most choice-settings have a shared list of choices. Those can be specified here.
    /// </summary>
    public static IReadOnlyList<ScreenSettingChoice> FixedChoices(string systemName) => systemName switch
    {
        "StartSaleDialogTimeoutInSeconds" =>
        [
            .. ((int[]) [15, 30, 60, 120, 300]).Select(
                it => new ScreenSettingChoice(it, Texts.LF("{0} sekunder", it))),
        ],
        "AddToLabelDraftDefaultBarcodeKind" => [
            new(3, Texts.L("EAN")),
            new(7, Texts.L("Variantens EAN")),
            new(1, Texts.L("Produktnummer")),
            new(4, Texts.L("Variantnummer")),
            new(2, Texts.L("Egen stregkode")),
        ],
        _ => [],
    };

    /// <summary>
    /// The order page and other screens with their own settings.
    /// </summary>
    public static readonly IReadOnlyList<ScreenSetting> SalesOrder =
    [
        new(SalesOrderCategory,
            "SupportDescription",
            Texts.K("Beskrivelse på ordren"), ScreenSettingKind.YesNo),
        new(SalesOrderCategory,
            "SalesOrderDefaultTaskTypeIdSetting",
            Texts.K("Standard opgavetype"), ScreenSettingKind.Choice),
    ];

    /// <summary>
    /// Register screens settings.
    /// </summary>
    public static readonly IReadOnlyList<ScreenSetting> Register =
    [
        new(RegisterCategory,
            "ShowStartSaleDialog",
            Texts.K("Vis start salg-skærmen"), ScreenSettingKind.YesNo),
        new(RegisterCategory,
            "StartSaleDialogTimeoutInSeconds",
            Texts.K("Start salg-skærmen efter"), ScreenSettingKind.Choice),
        new(RegisterCategory,
            "ShowCashRegisterContextButtons",
            Texts.K("Vis værktøjslinjen"), ScreenSettingKind.YesNo, DefaultOn: true),
        new(RegisterCategory,
            "ConfigureSupplementsOnAddToBasket",
            Texts.K("Vælg tilvalg når et produkt lægges i kurven"), ScreenSettingKind.YesNo, DefaultOn: true),
    ];

    /// <summary>
    /// The Label Drafts page settings.
    /// </summary>
    public static readonly IReadOnlyList<ScreenSetting> LabelDrafts =
    [
        new("Labels",
            "AddToLabelDraftDefaultBarcodeKind",
            Texts.K("Stregkode når et produkt tilføjes"), ScreenSettingKind.Choice),
    ];
}

/// <summary>
/// A screen setting with its current value.
/// </summary>
public sealed record ScreenSettingValue(ScreenSetting Setting, bool Bool, int? Int);
