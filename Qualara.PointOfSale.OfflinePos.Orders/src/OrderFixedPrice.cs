using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Giver en række linjer én samlet fast pris. Forskellen til linjernes beløb fordeles
/// som rabat pr. linje efter linjernes beløb (afrundet til øre på alle nær den sidste,
/// der får resten), så rabatterne summer til præcis den ønskede pris.
///
/// Angives et antal for gruppen, og har linjerne allerede et fælles antal, skaleres
/// linjernes antal med forholdet mellem det nye og det gamle.
/// </summary>
public static class OrderFixedPrice
{
    /// <summary>
    /// Sætter en fast pris på de valgte linjer. Tidligere faste priser på linjerne nulstilles først.
    /// </summary>
    public static void Apply(IList<OrderLineEdit> allLines, IReadOnlyList<OrderLineEdit> chosen,
        decimal fixedTotal, bool asOneLine, string? groupText, decimal? groupQuantity = null)
    {
        if (chosen.Count == 0)
            throw new InvalidOperationException(Texts.L("Vælg de linjer, den faste pris skal gælde for."));
        if (fixedTotal < 0)
            throw new InvalidOperationException(Texts.L("Den faste pris kan ikke være negativ."));
        if (chosen.Any(it => it.IsLocked))
            throw new InvalidOperationException(Texts.L("Faktureret eller leveret linjer kan ikke få fast pris."));
        if (chosen.Any(it => it.Money is null))
            throw new InvalidOperationException(Texts.L("En valgt linje har ingen pris endnu."));
        if (asOneLine && string.IsNullOrWhiteSpace(groupText))
            throw new InvalidOperationException(Texts.L("Skriv linjens tekst, når den faste pris vises som én linje."));
        if (groupQuantity.HasValue && groupQuantity.Value <= 0)
            throw new InvalidOperationException(Texts.L("Antal skal være over 0."));

        // Linjernes fælles antal, hvis de har ét; et nyt antal giver faktoren, linjernes antal skaleres med.
        var sizes = chosen.Select(it => it.FixedGroupQuantity).Distinct().ToList();
        var chosenSize = sizes.Count == 1 ? sizes[0] : null;
        // The factor is new quantity over old common quantity, unrounded; the scaled quantities are
        // rounded to three decimals. Example: 6 over 4 gives 1.5, so a line of 2 becomes 3. Without
        // one common quantity, nothing is scaled.
        var newSize = groupQuantity is { } q && chosenSize is { } old
            ? q / old
            : null as decimal?;

        // Linjernes tilstand gemmes, så den kan genskabes, hvis den faste pris afvises.
        var saved = allLines.Where(it => !it.IsLocked)
            .Select(it => (Line: it, Quantity: it.Quantity, Discount: it.Discount, FixedGroup: it.FixedGroup,
                FixedAsOneLine: it.FixedAsOneLine, FixedGroupText: it.FixedGroupText, FixedGroupQuantity: it.FixedGroupQuantity))
            .ToList();

        // Tidligere faste priser på de valgte linjer nulstilles.
        foreach (var group in chosen.Select(it => it.FixedGroup).OfType<int>().Distinct().ToList())
            Reset(allLines, group);

        if (newSize is { } factor && factor != 1)
            foreach (var it in chosen)
                it.Quantity = Math.Round(it.Quantity * factor, 3, MidpointRounding.AwayFromZero);

        var bases = chosen.Select(it => it.Money!.BaseAmount).ToList();
        var currentTotal = bases.Sum();
        // The first check runs after quantity scaling, so it compares against the scaled base
        // amounts and not the amounts shown before the call.
        if (fixedTotal > currentTotal)
        {
            foreach (var s in saved)
            {
                s.Line.Quantity = s.Quantity; s.Line.Discount = s.Discount; s.Line.FixedGroup = s.FixedGroup;
                s.Line.FixedAsOneLine = s.FixedAsOneLine; s.Line.FixedGroupText = s.FixedGroupText;
                s.Line.FixedGroupQuantity = s.FixedGroupQuantity;
            }
            throw new InvalidOperationException(Texts.LF(
                "Den faste pris kan ikke være over linjernes beløb ({0:N2}).", currentTotal));
        }

        var toDistribute = currentTotal - fixedTotal;

        // Rabatten fordeles efter linjernes beløb, afrundet til øre; den sidste linje får resten.
        var remaining = 0m;
        for (var index = 0; index < chosen.Count; index++)
        {
            var it = chosen[index];
            // Each line but the last gets its share rounded to two decimals, and the last takes
            // the remainder so the discounts sum exactly to the difference. Example: 10.00 off
            // bases 1, 1, 1 gives 3.33, 3.33, 3.34.
            var part = index < chosen.Count - 1
                ? currentTotal == 0 ? 0 : Math.Round(toDistribute * bases[index] / currentTotal, 2, MidpointRounding.AwayFromZero)
                : toDistribute - remaining;
            remaining += part;
            // A zero share clears the discount instead of storing 0.
            it.Discount = part == 0 ? null : part;
        }

        // The new group number is one above the highest in use across all lines, so it cannot
        // collide with a remaining group.
        var newGroup = allLines.Max(it => it.FixedGroup ?? 0) + 1;
        foreach (var it in chosen)
        {
            it.FixedGroup = newGroup;
            it.FixedAsOneLine = asOneLine;
            it.FixedGroupText = asOneLine && !string.IsNullOrWhiteSpace(groupText) ? groupText.Trim() : null;
            // A group quantity is kept only when the chosen lines already had one common quantity;
            // otherwise it stays null even if given.
            it.FixedGroupQuantity = chosenSize is null ? null : groupQuantity ?? chosenSize;
        }
    }

    /// <summary>Fjerner den faste pris fra gruppens linjer, der ikke er låst.</summary>
    public static void Reset(IEnumerable<OrderLineEdit> allLines, int group)
    {
        // Locked lines keep their discount and group, so a reset group can keep locked members.
        foreach (var it in allLines.Where(it => it.FixedGroup == group && !it.IsLocked))
        {  it.Discount = null; it.FixedGroup = null; it.FixedAsOneLine = false;
           it.FixedGroupText = null; it.FixedGroupQuantity = null; }
    }

    /// <summary>Linjernes fælles antal, hvis de alle har det samme; ellers ingen.</summary>
    public static decimal? GroupQuantity(IEnumerable<OrderLineEdit> chosen)
        => chosen.Select(it => it.FixedGroupQuantity).Distinct().ToList() is [{ } size] ? size : null;

    /// <summary>Det samlede beløb for gruppens linjer.</summary>
    public static decimal GroupTotal(IEnumerable<OrderLineEdit> allLines, int group)
        => allLines.Where(it => it.FixedGroup == group).Sum(it => it.Money?.Total ?? 0);
}
