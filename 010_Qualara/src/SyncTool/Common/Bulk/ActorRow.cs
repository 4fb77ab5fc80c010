namespace Qualara.SyncTool.Common.Bulk;

using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.Entities;

/// <summary>
/// Tool-local actor shape consumed by the actor bulk sheets. The name is taken from the organization
/// name, then from the person's names, then from the actor text. The identifier is taken from the
/// catalog's identifier field, then from the actor's identifier search value.
/// </summary>
public sealed record ActorRow(
    int Id,
    string Identifier,
    string DisplayName,
    string CategorySystemName,
    string CategoryName,
    string OrganizationalIdentifier,
    IReadOnlyList<EavFieldValue> FieldValues,
    bool IsArchived = false) : IBulkRow
{
    string IBulkRow.GroupName => CategoryName;

    string IBulkRow.Detail => OrganizationalIdentifier;

    private static string Name(Actor actor)
    {
        string organization = actor.OrganizationFieldset?.OrganizationName;
        // An empty organization name falls through to the person's names.
        if (!string.IsNullOrEmpty(organization))
        {
            return organization;
        }

        string person = string.Join(" ",
            new[] { actor.PersonFieldset?.FirstName, actor.PersonFieldset?.MiddleName, actor.PersonFieldset?.LastName }
                .Where(it => !string.IsNullOrWhiteSpace(it)));

        // Blank or whitespace-only name parts are dropped, so a person with only a last name gives
        // that name alone, with no stray spaces. If every part is empty, the actor text is used,
        // and empty when that is null.
        return person.Length > 0 ? person : actor.ActorText ?? string.Empty;
    }

    internal static ActorRow From(Actor actor, (string SystemName, string DisplayName) category, ActorBulkCatalog catalog)
    {
        // Null field lists and null entries are skipped, so rows always get a non-null list.
        List<EavFieldValue> values =
            [.. (actor.EavFields ?? new List<ActorEavFieldValue>()).Select(it => it.EavFieldValue).Where(it => it != null)];

        // The catalog field wins even when its value is an empty string; only a missing field or a
        // null value falls back to the identifier search.
        string identifier = values.FirstOrDefault(it => it.FieldId == catalog.IdentifierFieldId)?.StringValue;

        return new ActorRow(
            actor.Id,
            identifier ?? actor.IdentifierSearch ?? string.Empty,
            Name(actor),
            category.SystemName,
            category.DisplayName,
            actor.OrganizationFieldset?.OrganizationalIdentifier ?? string.Empty,
            values,
            actor.IsArchived);
    }
}
