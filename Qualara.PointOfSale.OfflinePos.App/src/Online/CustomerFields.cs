/*
 * Builds the editable list of an actor's customer fields and turns edits back into model updates.
 * LoadAsync fetches the "Customer" role and its layout, ranks each EAV field by its first position
 * in the layout, and fills in the actor's stored value through Field, which picks a kind and
 * formats the value as text. Updates compares two such lists by system name and yields one update
 * per changed value. Updates parses the same text formats that Field writes (invariant numbers,
 * yyyy-MM-dd dates, "true"/"false"), so the two must change together.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.App;
using Store.Localization;

public static class CustomerFields
{
    /// <summary>
    /// Returns an empty list when the role is missing or has no fields. Otherwise it returns one
    /// entry per distinct EAV system name: fields in the layout come first in layout order, then
    /// the rest alphabetically by display name.
    /// </summary>
    public static async Task<IReadOnlyList<CustomerField>> LoadAsync(
        IAppContainer clients,
        Actor actor)
    {
        Role role = (await clients.Resolve<IRoleApiServiceAsyncClient>()
                .GetRoleBySystemNameAsync(new GetRoleBySystemNameRequest { SystemName = "Customer" }))
            .UnwrapValue().GetValueOrDefault();
        IList<RoleField> roleFields = role?.Fields;
        if (roleFields is not { Count: > 0 }) return [];

        // Groups are sorted by Order and each group's fields by Column then Order. The index runs
        // across all groups, so it is one global position. Example: group 1 holds x (column 0,
        // order 1) and y (column 0, order 0), and group 2 holds x and z. The flattened order is y,
        // x, x, z, which gives y→0, x→1 with group 1's caption, and z→3.
        LayoutRole layout = (await clients.Resolve<ILayoutRoleApiServiceAsyncClient>()
                .GetLayoutRoleByRoleIdAsync(new GetLayoutRoleByRoleIdRequest { RoleId = role.Id }))
            .UnwrapValue().GetValueOrDefault();
        // First layout group that mentions a field decides its grouping;
        // fields the layout never mentions stay ungrouped.
        Dictionary<string, (int Order, string Group)> placed = (layout?.Layout?.Groups ?? [])
            .OrderBy(it => it.Order)
            .SelectMany(group => (group.UiFields ?? [])
                .OrderBy(field => field.Column).ThenBy(field => field.Order)
                .Select(field => (Systemname: ((IHaveSystemName)field.Field)?.SystemName, Group: GroupCaption(group))))
            .Where(it => it.Systemname != null)
            .Select((it, index) => (it.Systemname, it.Group, Index: index))
            .GroupBy(it => it.Systemname!)
            .ToDictionary(it => it.Key, it => (Order: it.First().Index, Group: it.First().Group));

        // Stored values are keyed by system name. If the actor holds several values for one name,
        // the first is kept.
        Dictionary<string, EavFieldValue> values = (actor.EavFields ?? [])
            .Select(it => it.EavFieldValue)
            .Where(it => it?.Field?.SystemName != null)
            .GroupBy(it => ((DataField)it.Field!).SystemName)
            .ToDictionary(it => it.Key, it => it.First());

        // When several role fields share a system name, the first is kept. Fields missing from the
        // layout sort as int.MaxValue, so they follow every placed field, ordered by display name
        // ignoring case.
        return roleFields
            .Where(it => it.Field is EavField)
            .GroupBy(it => ((IHaveSystemName)it.Field).SystemName)
            .Select(it => it.First())
            .OrderBy(it => placed.TryGetValue(((IHaveSystemName)it.Field).SystemName, out (int Order, string Group) p)
                ? p.Order : int.MaxValue)
            .ThenBy(it => it.Field.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .Select(it =>
            {
                // Field returns null for EAV types it has no kind for. The with-copy only adds the
                // group, and OfType drops the nulls.
                CustomerField field = Field((EavField)it.Field, it.IsMandatory,
                    values.GetValueOrDefault(((IHaveSystemName)it.Field).SystemName));
                return field is null ? null : field with
                {
                    Group = placed.TryGetValue(((IHaveSystemName)it.Field).SystemName, out (int Order, string Group) p)
                        ? p.Group : null,
                };
            })
            .OfType<CustomerField>()
            .ToList();
    }

    /// <summary>
    /// Uses the trimmed display name and falls back to the system name, which is null when Group is
    /// null.
    /// </summary>
    private static string GroupCaption(LayoutToGroup group)
    {
        if (!string.IsNullOrWhiteSpace(group.Group?.DisplayName)) return group.Group.DisplayName.Trim();
        return group.Group?.SystemName;
    }

    /// <summary>
    /// Runs lazily, so nothing is compared until the result is enumerated, and a FormatException
    /// from parsing surfaces only then. Fields present only in after are skipped.
    /// </summary>
    public static IEnumerable<IModelUpdateContract<Actor>> Updates(
        IReadOnlyList<CustomerField> before,
        IReadOnlyList<CustomerField> after)
    {
        foreach (CustomerField field in after)
        {
            CustomerField old = before.FirstOrDefault(it => it.SystemName == field.SystemName);
            // Blank values count as null and others are trimmed on both sides, so "  5 " against
            // "5" is no change.
            string next = string.IsNullOrWhiteSpace(field.Value) ? null : field.Value.Trim();
            if (old is null) continue;
            string prev = string.IsNullOrWhiteSpace(old.Value) ? null : old.Value.Trim();
            if (next == prev) continue;

            string systemName = field.SystemName;
            if (next == null)
            {
                // Clearing a number-series field yields no update; every other kind yields a
                // clear.
                if (field.Kind != CustomerFieldKind.NumberSeries)
                    yield return new ClearEavValueModelUpdate { FieldSystemName = systemName };
                continue;
            }
            // A date becomes a DateTimeOffset built from a DateTime of unspecified kind, so it
            // takes the local machine's offset. YesNo is true only for exactly "true", and Options
            // sends the chosen option id.
            yield return field.Kind switch
            {
                CustomerFieldKind.Text => new SetStringEavValueModelUpdate { FieldSystemName = systemName, Value = next },
                CustomerFieldKind.Memo => new SetMemoEavFieldValueModelUpdate { FieldSystemName = systemName, Value = next },
                CustomerFieldKind.Url => new SetUrlEavValueModelUpdate { FieldSystemName = systemName, Value = next },
                CustomerFieldKind.Integer => new SetIntEavValueModelUpdate
                {
                    FieldSystemName = systemName,
                    Value = int.Parse(next, System.Globalization.CultureInfo.InvariantCulture),
                },
                CustomerFieldKind.Decimal => new SetDecimalEavValueModelUpdate
                {
                    FieldSystemName = systemName,
                    Value = decimal.Parse(next, System.Globalization.CultureInfo.InvariantCulture),
                },
                CustomerFieldKind.Date => new SetDateTimeEavValueModelUpdate
                {
                    FieldSystemName = systemName,
                    Value = new DateTimeOffset(DateTime.ParseExact(next, "yyyy-MM-dd",
                        System.Globalization.CultureInfo.InvariantCulture)),
                },
                CustomerFieldKind.YesNo => new SetBooleanEavValueModelUpdate { FieldSystemName = systemName, Value = next == "true" },
                CustomerFieldKind.Options => new SetOptionsEavValueModelUpdate
                {
                    FieldSystemName = systemName,
                    Value = int.Parse(next, System.Globalization.CultureInfo.InvariantCulture),
                },
                CustomerFieldKind.NumberSeries =>
                    new SetActorEavNumberSeriesFieldValueModelUpdate { FieldSystemName = systemName, Value = next },
                _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(field.Kind),
            };
        }
    }

    private static CustomerField Field(EavField field, bool mandatory, EavFieldValue value)
    {
        // Cases are tested top to bottom and the first matching type wins, so a type must stay
        // above any base type it derives from.
        CustomerFieldKind? kind = field switch
        {
            EavNumberSeriesField => CustomerFieldKind.NumberSeries,
            EavMemoField => CustomerFieldKind.Memo,
            EavUrlField => CustomerFieldKind.Url,
            EavStringField => CustomerFieldKind.Text,
            EavIntField => CustomerFieldKind.Integer,
            EavDecimalField => CustomerFieldKind.Decimal,
            EavDateTimeField => CustomerFieldKind.Date,
            EavBooleanField => CustomerFieldKind.YesNo,
            EavOptionsField => CustomerFieldKind.Options,
            _ => null,
        };
        if (kind is not { } k) return null;
        // Options are ordered by Order and labelled with DisplayName, or with SystemName when
        // DisplayName is null. Non-option fields get an empty list.
        List<(int Id, string Text)> options = (field as EavOptionsField)?.Options == null ? [] :
            (field as EavOptionsField).Options
                .OrderBy(it => it.Order)
                .Select(it => (it.Id, it.DisplayName ?? it.SystemName))
                .ToList();
        string current = k switch
        {
            CustomerFieldKind.Memo => value?.MemoValue ?? value?.StringValue,
            CustomerFieldKind.Integer or CustomerFieldKind.Options =>
                value?.IntValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
            CustomerFieldKind.Decimal =>
                value?.DecimalValue?.ToString(System.Globalization.CultureInfo.InvariantCulture),
            CustomerFieldKind.Date =>
                value?.DateValue?.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture),
            CustomerFieldKind.YesNo => value?.BooleanValue is { } b ? b ? "true" : "false" : null,
            _ => value?.StringValue,
        };
        // The CustomerIdentifier field takes a localized caption; other fields use DisplayName
        // unless it is blank.
        string caption = field.SystemName == "CustomerIdentifier"
            ? Texts.L("Kundenr.")
            : string.IsNullOrWhiteSpace(field.DisplayName) ? field.SystemName : field.DisplayName;
        return new CustomerField(field.SystemName, caption, k, mandatory, options, current);
    }
}
