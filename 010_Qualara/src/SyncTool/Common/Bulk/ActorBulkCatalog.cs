using System.Globalization;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
///     The part of the client state that bulk operations describe themselves against: categories,
///     fields and the choice lists, sorted for display.
/// </summary>
public sealed class ActorBulkCatalog
{
    /// <summary>
    /// Kinds outside this set are dropped from Fields in the constructor and so cannot be read or
    /// written by bulk edits.
    /// </summary>
    private static readonly HashSet<EavFieldKind> SupportedFieldKinds =
        new()
        {
            EavFieldKind.String,
            EavFieldKind.Int,
            EavFieldKind.DateTime,
            EavFieldKind.Decimal,
            EavFieldKind.Boolean,
            EavFieldKind.Memo,
            EavFieldKind.Options
        };

    /// <summary>
    ///     The sales price type id that means no price type.
    /// </summary>
    public const int NoSalesPriceType = 0;

    internal ActorBulkCatalog(
        ActorRole role,
        int organizationalUnitId,
        IReadOnlyList<BulkChoice> categories,
        IReadOnlyList<EavField> fields,
        int? identifierFieldId,
        IReadOnlyList<BulkChoice> paymentTerms,
        IReadOnlyList<BulkChoice> currencies,
        IReadOnlyList<BulkChoice> salesPriceTypes,
        IReadOnlyList<BulkChoice> vatTypes,
        IReadOnlyDictionary<string, int?>? categorySalesPriceTypes = null)
    {
        this.Role = role;
        this.OrganizationalUnitId = organizationalUnitId;
        this.Categories = Sorted(categories);
        //the identifier field and any type this tool cannot read or write anyway are left out of
        //the selectable columns
        this.Fields = fields
            .Where(it => it.Id != identifierFieldId && SupportedFieldKinds.Contains(it.Type.Kind))
            .OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        this.IdentifierFieldId = identifierFieldId;
        this.PaymentTerms = Sorted(paymentTerms);
        this.Currencies = Sorted(currencies);
        this.SalesPriceTypes = Sorted(salesPriceTypes);
        this.VatTypes = Sorted(vatTypes);
        // Absent defaults leave an empty map, so lookups return null instead of failing.
        this.CategorySalesPriceTypes = categorySalesPriceTypes ?? new Dictionary<string, int?>();
    }

    /// <summary>
    ///     category system name -> its default sales price type id.
    /// </summary>
    public IReadOnlyDictionary<string, int?> CategorySalesPriceTypes { get; }

    /// <summary>
    /// Null when the name is null, not in the map, or mapped to no price type.
    /// </summary>
    public int? CategorySalesPriceType(string? categorySystemName) =>
        categorySystemName != null && this.CategorySalesPriceTypes.TryGetValue(categorySystemName, out var id)
            ? id
            : null;

    /// <summary>
    /// Both null and NoSalesPriceType show the "BulkNoPriceType" text; an id not in the list shows
    /// as "#id".
    /// </summary>
    public string SalesPriceTypeName(int? id, Func<string, string> text) =>
        id is null or 0
            ? text("BulkNoPriceType")
            : this.SalesPriceTypes.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}";

    public ActorRole Role { get; }
    public int OrganizationalUnitId { get; }
    public IReadOnlyList<BulkChoice> Categories { get; }
    public IReadOnlyList<EavField> Fields { get; }
    public int? IdentifierFieldId { get; }
    public IReadOnlyList<BulkChoice> PaymentTerms { get; }
    public IReadOnlyList<BulkChoice> Currencies { get; }
    public IReadOnlyList<BulkChoice> SalesPriceTypes { get; }
    public IReadOnlyList<BulkChoice> VatTypes { get; }

    /// <summary>Display name of a category by id, falling back to the raw id when it is unknown.</summary>
    public string CategoryName(int id) =>
        this.Categories.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}";

    /// <summary>System name of a category by id — the stable identity, as opposed to its
    ///     translated, renamable display name. Null when unknown.</summary>
    public string? CategorySystemName(int id) =>
        this.Categories.FirstOrDefault(it => it.Id == id)?.SystemName;

    /// <summary>
    /// An empty or missing system name shows as a dash; an unknown one shows the raw system name.
    /// </summary>
    public string CategoryNameBySystemName(string? systemName) =>
        string.IsNullOrEmpty(systemName)
            ? "–"
            : this.Categories.FirstOrDefault(it => it.SystemName == systemName)?.DisplayName ?? systemName;

    /// <summary>
    /// Only finds selectable fields, so the identifier field and unsupported kinds are never found
    /// here.
    /// </summary>
    public EavField? Field(int id) => this.Fields.FirstOrDefault(it => it.Id == id);

    public string FieldName(int id) => this.Field(id)?.DisplayName ?? $"#{id}";

    /// <summary>Display names of an option field's choices, or nothing when not an option field.</summary>
    public IReadOnlyList<string> FieldOptions(int id) =>
        this.Field(id) is EavOptionsField { Options: { } options }
            ? options.OrderBy(it => it.Order).Select(it => it.DisplayName).ToList()
            : Array.Empty<string>();

    public bool IsYesNoField(int id) =>
        this.Field(id)?.Type.Kind == EavFieldKind.Boolean;

    /// <summary>The display text a row has for a field, the way the grid shows it.</summary>
    public string FieldText(ActorRow actor, int id)
    {
        // A field left out of the columns, or a row with no value for it, shows as empty rather
        // than as an error.
        if (this.Field(id) is not { } field
            || actor.FieldValues.FirstOrDefault(it => it.FieldId == id) is not { } value)
        {
            return string.Empty;
        }

        return field.Type.Kind switch
        {
            EavFieldKind.String   => value.StringValue ?? string.Empty,
            EavFieldKind.Memo   => value.MemoValue ?? value.StringValue ?? string.Empty,
            EavFieldKind.Int => value.IntValue?.ToString(CultureInfo.CurrentCulture) ?? string.Empty,
            EavFieldKind.Decimal => value.DecimalValue is { } number ? DecimalText(number) : string.Empty,
            EavFieldKind.DateTime => value.DateValue?.ToString("d", CultureInfo.CurrentCulture) ?? string.Empty,
            EavFieldKind.Boolean => value.BooleanValue is { } flag ? flag ? "ja" : "nej" : string.Empty,
            EavFieldKind.Options =>
                (field as EavOptionsField)?.Options?.FirstOrDefault(it => it.Id == value.IntValue)?.DisplayName
                ?? string.Empty,
            _ => string.Empty
        };
    }

    /// <summary>
    ///     What a typed string becomes before it is validated: numbers and dates reformat into the same
    ///     shape the grid shows, so a spreadsheet saying "1,5" or "2026-01-02" is accepted, matched
    ///     against the type's real values, and echoed back readably when unparsable. Anything not
    ///     parseable stays as typed — validation then names it rather than the formatting failing first.
    /// </summary>
    public string NormalizeFieldText(int id, string value)
    {
        // Blank input and fields outside the selectable columns both come back empty.
        if (string.IsNullOrWhiteSpace(value) || this.Field(id) is not { } field)
        {
            return string.Empty;
        }

        var trimmed = value.Trim();
        // Each case formats only on a successful parse; otherwise the trimmed text is kept, so
        // FieldUpdate later reports it as typed.
        return field.Type.Kind switch
        {
            EavFieldKind.Int when TryInt(trimmed, out var number) => number.ToString(CultureInfo.CurrentCulture),
            EavFieldKind.Decimal when TryDecimal(trimmed, out var number) => DecimalText(number),
            EavFieldKind.DateTime when TryDate(trimmed, out var date) => date.ToString("d", CultureInfo.CurrentCulture),
            EavFieldKind.Boolean when TryBool(trimmed, out var flag) => flag ? "ja" : "nej",
            EavFieldKind.Options => Option(field, trimmed)?.DisplayName ?? trimmed,
            _ => trimmed
        };
    }

    /// <summary>
    /// Returns either an update or an error text, never both; a field id not in the selectable
    /// columns yields the error "#id".
    /// </summary>
    internal (IModelUpdateContract<Actor>? Update, string? Error) FieldUpdate(int id, string value)
    {
        if (this.Field(id) is not { } field)
        {
            return (null, $"#{id}");
        }

        var systemName = field.SystemName;
        // Blank or whitespace-only input clears the value instead of failing validation, for every
        // field kind.
        if (string.IsNullOrWhiteSpace(value))
        {
            return (new ClearEavValueModelUpdate { FieldSystemName = systemName }, null);
        }

        var trimmed = value.Trim();
        switch (field.Type.Kind)
        {
            case EavFieldKind.String:
                // A text field whose type system name is "Url" gets its own update, sent without
                // the 255-character cut that plain text gets.
                if (field.Type.SystemName == "Url")
                {
                    return (new SetUrlEavValueModelUpdate { FieldSystemName = systemName, Value = trimmed }, null);
                }

                // Text values longer than 255 characters are cut to their first 255 rather than
                // rejected; a 300-character paste keeps characters 0 to 254.
                return (new SetStringEavValueModelUpdate
                {
                    FieldSystemName = systemName,
                    Value = trimmed.Length > 255 ? trimmed[..255] : trimmed
                }, null);

            case EavFieldKind.Memo:
                return (new SetMemoEavFieldValueModelUpdate { FieldSystemName = systemName, Value = trimmed }, null);

            case EavFieldKind.Int when TryInt(trimmed, out var number):
                return (new SetIntEavValueModelUpdate { FieldSystemName = systemName, Value = number }, null);

            case EavFieldKind.Decimal when TryDecimal(trimmed, out var number):
                return (new SetDecimalEavValueModelUpdate { FieldSystemName = systemName, Value = number }, null);

            case EavFieldKind.DateTime when TryDate(trimmed, out var date):
                return (new SetDateTimeEavValueModelUpdate { FieldSystemName = systemName, Value = date }, null);

            case EavFieldKind.Boolean when TryBool(trimmed, out var flag):
                return (new SetBooleanEavValueModelUpdate { FieldSystemName = systemName, Value = flag }, null);

            // Matched by display label or system name, so a pasted system name resolves too; an
            // unmatched value falls to the next case, which answers with the valid choices.
            case EavFieldKind.Options when Option(field, trimmed) is { Id: var optionId }:
                return (new SetOptionsEavValueModelUpdate { FieldSystemName = systemName, Value = optionId }, null);

            // The error text lists the option labels in their display order, so the message shows
            // what the cell may hold.
            case EavFieldKind.Options:
                return (null, string.Join(", ", this.FieldOptions(field.Id)));

            // Reached when an integer, decimal, date or yes/no value does not parse, so the error
            // echoes the trimmed input for the message to name.
            default:
                return (null, trimmed);
        }
    }

    private static EavFieldOption? Option(EavField field, string text)
    {
        if (field is not EavOptionsField { Options: { } options })
        {
            return null;
        }

        //by label or system name, case-insensitively - the reverse of what the grid shows
        return options.FirstOrDefault(it =>
            string.Equals(it.DisplayName, text, StringComparison.CurrentCultureIgnoreCase)
            || string.Equals(it.SystemName, text, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// "G29" prints every significant digit without trailing zeros, so 1.50m shows as "1,5" under a
    /// Swedish culture or "1.5" under an English one.
    /// </summary>
    internal static string DecimalText(decimal value) => value.ToString("G29", CultureInfo.CurrentCulture);

    /// <summary>
    /// Parsing uses the current culture, so the decimal separator it accepts is the same one
    /// DecimalText writes.
    /// </summary>
    internal static bool TryDecimal(string text, out decimal value) =>
        decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);

    private static IReadOnlyList<BulkChoice> Sorted(IEnumerable<BulkChoice> choices) =>
        choices.OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();

    private static bool TryInt(string text, out int value) =>
        int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);

    /// <summary>
    /// The time of day is dropped and the offset is the local one, so "2026-01-02 15:30" becomes
    /// midnight of that day at the local offset.
    /// </summary>
    private static bool TryDate(string text, out DateTimeOffset value)
    {
        var parsed = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out var date);
        value = parsed ? new DateTimeOffset(date.Date) : default;
        return parsed;
    }

    /// <summary>
    ///     The Swedish words the app itself lives in, plus English and the usual spreadsheet shorthands,
    ///     all case-insensitive — "1" is what Excel writes for a ticked checkbox.
    /// </summary>
    private static bool TryBool(string text, out bool value)
    {
        // Lower-casing makes "JA", "Yes" and "TRUE" match; any other text, including an empty one,
        // is not a yes/no value.
        switch (text.ToLowerInvariant())
        {
            case "ja" or "yes" or "true" or "1" or "x":
                value = true;
                return true;
            case "nej" or "no" or "false" or "0":
                value = false;
                return true;
            default:
                value = false;
                return false;
        }
    }
}
