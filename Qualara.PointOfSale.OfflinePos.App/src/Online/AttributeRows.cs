using Qualara.Core.Contract.Api;
using Qualara.Inventory.Common.Entities;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Knytter produktets tildelte egenskabsværdier til deres definitioner. Definitionen er skemaet
/// (hvilken kind den har, hvilke valg et Choice har, deres rækkefølge), og det er den der afgør,
/// om attributten må vises, og hvordan den udfyldes; værdien alene ville aldrig kunne. Templaten
/// giver grupperne og den rækkefølge attributten har i dem; har produktet ingen, har det heller
/// ikke grupper at bygge den på.
/// </summary>
public static class AttributeRows
{
    public static IReadOnlyList<AttributeRow> Build(ProductTemplate? template, IEnumerable<ProductAttribute> definitions, IEnumerable<IProductAttributeValue> attributeValues)
    {
        // Throws on a duplicate ProductAttributeId, so each attribute must carry at most one
        // value.
        var values = attributeValues.ToDictionary(it => it.ProductAttributeId);
        // A placement's own Group wins; otherwise its GroupId is looked up among the template's
        // groups, and an unmatched id leaves the group null.
        var placed = (template?.Attributes ?? []).Select(it => (AttributeId: it.ProductAttributeId, Group: it.Group ?? template!.AttributeGroups?.FirstOrDefault(group => group.Id == it.GroupId), it.Order)).ToDictionary(it => it.AttributeId);

        return definitions
            .Where(it => it.IsEnabled)
            .Where(it => it.Kind is not (ProductAttributeKind.Unknown or ProductAttributeKind.Actor))
            .Where(it => template is null || placed.ContainsKey(it.Id) || values.ContainsKey(it.Id))
            .OrderBy(it => placed.TryGetValue(it.Id, out var placement) ? placement.Group?.Order ?? -1 : int.MaxValue)
            .ThenBy(it => placed.TryGetValue(it.Id, out var placement) ? placement.Order : int.MaxValue)
            .ThenBy(it => it.DisplayName ?? it.SystemName, StringComparer.CurrentCultureIgnoreCase)
            .Select(it =>
            {
                var value = values.GetValueOrDefault(it.Id);

                return new AttributeRow(
                    it.Id,
                    it.DisplayName ?? it.SystemName,
                    it.Kind,
                    it.Options?.Where(option => option.IsEnabled).OrderBy(option => option.Order).Select(option => new NamedItem(option.Id, OptionName(option))).ToList() ?? [],
                    value is null ? null : value.StringValue ?? value.MemoValue ?? value.UrlValue,
                    value is null ? null : value.DecimalValue is { } decimalValue ? decimalValue : value.IntValue is { } intValue ? intValue : null,
                    value?.DateValue is { } date ? date.LocalDateTime.Date : null,
                    value?.BoolValue,
                    value?.EntityIdValue)
                {
                    // Values the template does not place fall under a shared fallback group, but
                    // only when a template exists.
                    Group = placed.TryGetValue(it.Id, out var placement)
                        ? placement.Group?.DisplayName
                        : template is null ? null : Texts.L("Øvrige felter"),
                    Dmr = it.DmrFieldKind
                };
            })
            .ToList();
    }

    /// <summary>
    /// De rækker brugeren har ændret. Sammenligningen er egenskabsobjekternes egen Equals, så
    /// flytter inputtet en værdi tilbage til sin oprindelige er rækken ikke ændret.
    /// </summary>
    public static IEnumerable<(AttributeRow Row, bool Cleared)> Changes(IReadOnlyList<AttributeRow> before, IReadOnlyList<AttributeRow> after)
    {
        foreach (var row in after)
        {
            // Rows absent from the original list are skipped, never reported as changes.
            var original = before.FirstOrDefault(it => it.Id == row.Id);
            if (original is null || original == row)
            {
                continue;
            }

            // Cleared means the edited value is empty for its kind; a text of only whitespace
            // counts as empty.
            var cleared = row.Kind switch
            {
                ProductAttributeKind.String or ProductAttributeKind.Memo or ProductAttributeKind.Url => string.IsNullOrWhiteSpace(row.Text),
                ProductAttributeKind.Int or ProductAttributeKind.Decimal => row.Number is null,
                ProductAttributeKind.Date => row.Date is null,
                ProductAttributeKind.Boolean => row.Flag is null,
                _ => row.OptionId is null
            };

            yield return (row, cleared);
        }
    }

    /// <summary>
    /// Den rigtige feltrække for egenskabens skrivemodel, fordi hver kind har sin egen.
    /// </summary>
    public static void Fill(ISetProductAttributeValueModelUpdateBase set, AttributeRow row, Action<bool> setFlag)
    {
        // Expects a row that is not cleared, since each case dereferences its value and throws
        // when it is null.
        switch (row.Kind)
        {
            case ProductAttributeKind.String: set.StringValue = new Optional<string> { Value = row.Text.Trim() }; break;
            case ProductAttributeKind.Memo: set.MemoValue = new Optional<string> { Value = row.Text.Trim() }; break;
            case ProductAttributeKind.Url: set.UrlValue = new Optional<string> { Value = row.Text.Trim() }; break;
            // The cast truncates toward zero, so 3.7 is written as 3.
            case ProductAttributeKind.Int: set.IntValue = ((int)row.Number!.Value).ToOptional(); break;
            case ProductAttributeKind.Decimal: set.DecimalValue = row.Number!.Value.ToOptional(); break;
            case ProductAttributeKind.Date: set.DateValue = new DateTimeOffset(row.Date!.Value).ToOptional(); break;
            // Bool is handed to the caller's setter instead of being set on the model here.
            case ProductAttributeKind.Boolean: setFlag(row.Flag!.Value); break;
            default: set.EntityIdValue = row.OptionId!.Value.ToOptional(); break;
        }
    }

    /// <summary>
    /// Falls back from string to int to decimal, then to the option id; a decimal of 2.5 shows as
    /// "2.5" in an invariant-style culture.
    /// </summary>
    private static string OptionName(ProductAttributeOption option)
        => option.StringValue ?? option.IntValue?.ToString(System.Globalization.CultureInfo.CurrentCulture)
           ?? option.DecimalValue?.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) ?? $"{option.Id}";
}
