/*
 * Sets each selected actor's preferred communication kind, consent flag, or both. Validate rejects
 * the change when neither is set, and Describe summarises only the parts that are set. Plan
 * fetches current values for all rows in one call, merges the requested values over them and marks
 * a row as changed only if the result differs. ApplyOne sends an update that carries only the set
 * fields.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Sets how each selected actor prefers to be communicated and whether consent for that has been received.</summary>
public sealed class ActorCommunicationChange : ActorBulkChange
{
    /// <summary>
    /// Null keeps each actor's current kind, because Plan falls back to the existing value and
    /// ApplyOne leaves the field off the update.
    /// </summary>
    public PreferredCommunicationKind? Kind { get; set; }

    public bool? Consent { get; set; }

    /// <inheritdoc/>
    public override bool IsPerOrgUnit => true;

    /// <inheritdoc/>
    public override string Describe(ActorBulkCatalog catalog, Func<string, string> text)
    {
        var part = new List<string>();
        if (Kind is { } kind)
        {
            part.Add(string.Format(text("BulkChangeCommunicationKindFormat"), text($"BulkCommunication_{kind}")));
        }

        if (Consent is { } consent)
        {
            part.Add(text(consent ? "BulkChangeConsentOn" : "BulkChangeConsentOff"));
        }

        // Returns an empty string when neither part is set, which is the case Validate reports.
        return string.Join(", ", part);
    }

    /// <inheritdoc/>
    public override string? Validate(ActorBulkCatalog catalog, Func<string, string> text) =>
        Kind == null && Consent == null ? text("BulkChangeCommunicationNone") : null;

    /// <inheritdoc/>
    public override IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog, IReadOnlyList<ActorRow> rows, Func<string, string> text, System.Threading.CancellationToken cancellationToken)
    {
        var current = client.ReadCommunication(rows.Select(it => it.Id).ToList(), cancellationToken);

        return rows.Select(row =>
        {
            (PreferredCommunicationKind preferred, bool consent) = current.TryGetValue(row.Id, out var value) ? value : (PreferredCommunicationKind.NotSelected, false);
            var preferred2 = Kind ?? preferred;
            var consent2 = Consent ?? consent;
            return new BulkPlanItem(row, preferred2 != preferred || consent2 != consent, Text(preferred, consent, text), Text(preferred2, consent2, text), null);
        }).ToList();
    }

    /// <inheritdoc/>
    protected override string? ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
    {
        var change = new ChangePreferredCommunicationUpdate();
        if (Kind is { } kind)
        {
            // Only fields that were set go into the update, so an unset field is left out of the
            // request.
            change.PreferredCommunicationKind = kind.ToOptional();
        }

        if (Consent is { } consent)
        {
            change.IsConsentReceived = consent.ToOptional();
        }

        return client.UpdateActor(row.Id, new List<Core.Contract.Api.Commands.IModelUpdateContract<Actor>> { change });
    }

    /// <summary>
    /// Joins the localized kind label and consent label with a middle dot. Plan uses it for both
    /// the current and the planned value of each row.
    /// </summary>
    private static string Text(PreferredCommunicationKind kind, bool consent, Func<string, string> text) =>
        text($"BulkCommunication_{kind}") + " · " + text(consent ? "BulkConsentYes" : "BulkConsentNo");
}
