using Qualara.PointOfSale.Kernel;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

public sealed record ProfitLine(
    string Name, decimal Quantity, decimal AmountWithoutVat, decimal? Cost)
{
    /// <summary>
    /// Contribution is null when cost is unknown. Margin then stays null too, and it is also null
    /// at zero turnover so it never divides by zero. Example: 125 without VAT at cost 100 gives 25
    /// contribution and 20.0 margin, rounded to one decimal.
    /// </summary>
    public decimal? Contribution => Cost is { } cost ? AmountWithoutVat - cost : null;

    /// <summary>Bidrag i prosent av omsetning uten avgift (MVA). Null når kost mangler.</summary>
    public decimal? Margin => Contribution is { } contribution && AmountWithoutVat != 0
        ? Math.Round(contribution / AmountWithoutVat * 100m, 1)
        : null;
}

/// <summary>
/// The defaults apply when a setting is omitted: signing on, drafts off, start screen shown, and a
/// cash minimum of 0.50 with banker's rounding.
/// </summary>
public sealed record PosSettings
{
    public required string StoreName { get; init; }
    public string? CompanyIdentifier { get; init; }
    public bool SignTransactions { get; init; } = true;

    /// <summary>
    /// Tillater lagring av salg som ikke er ferdigstilt ennå (reservasjon).
    /// </summary>
    public bool AllowDraftSalesOrders { get; init; } = false;

    /// <summary>
    /// Styrer om StartSale-skjermen vises på app-oppstart.
    /// </summary>
    public bool ShowStartSaleScreen { get; init; } = true;

    /// <summary>
    /// Styrer om operatøren må bekrefte/velge valg i StartSale.
    /// </summary>
    public bool ForceOperatorSelect { get; init; } = false;

    /// <summary>
    /// Timeout i sekunder for StartSale-skjermen.
    /// </summary>
    public int? StartSaleTimeoutSeconds { get; init; } = null;

    /// <summary>
    /// Styrer om kontekst-knappen ("Flere handlinger") i paletten vises.
    /// </summary>
    public bool ShowContextButtons { get; init; } = true;

    /// <summary>
    /// Krever at salget har minst én kunde.
    /// </summary>
    public bool RequireCustomerForInstances { get; init; } = false;

    /// <summary>
    /// Minimumsbeløpet for kontant betaling.
    /// </summary>
    public decimal MinimumCashAmount { get; init; } = 0.50m;

    /// <summary>
    /// Avrundingsmetoden på/fra kontanter.
    /// </summary>
    public MoneyRoundingMode RoundingMode { get; init; } = MoneyRoundingMode.ToEven;
}
