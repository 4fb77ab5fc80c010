namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Lojalitetsinnstillingene: programmene, satser per produkt og per kategori,
/// beløp per poeng og poeng per krone.
/// </summary>
/// <param name="DefaultAmountPerPoint">Beløp per poeng.</param>
/// <param name="PointsPerKrone">Antall poeng per beløpsenhet.</param>
public sealed record LoyaltySetup(
    IReadOnlyList<LoyaltyProgram> Programs,
    IReadOnlyDictionary<int, int> ProductRates,
    IReadOnlyDictionary<int, int> CategoryRates,
    int DefaultAmountPerPoint,
    int PointsPerKrone)
{
    /// <summary>True når minst ett program finnes.</summary>
    public bool HasPrograms => Programs.Count > 0;
}

/// <summary>
/// Et lojalitetsprogram med gyldighetsperiode og nøkkel-settene det gjelder for.
/// </summary>
/// <param name="Id">Programmets nøkkel.</param>
/// <param name="Name">Programmets navn.</param>
/// <param name="From">Startdato.</param>
/// <param name="To">Sluttdato.</param>
/// <param name="ProductIds">Produkt-nøklene.</param>
/// <param name="CategoryIds">Kategori-nøklene.</param>
/// <param name="SearchTagIds">Søkestikkord-nøklene.</param>
/// <param name="GroupIds">Produktgruppe-nøklene.</param>
/// <param name="DebtorCategories">Debitorkategoriene.</param>
public sealed record LoyaltyProgram(
    int Id,
    string Name,
    DateTimeOffset? From,
    DateTimeOffset? To,
    IReadOnlySet<int> ProductIds,
    IReadOnlySet<int> CategoryIds,
    IReadOnlySet<int> SearchTagIds,
    IReadOnlySet<int> GroupIds,
    IReadOnlySet<string> DebtorCategories);
