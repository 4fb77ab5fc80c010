/*
 * Collects the changes found for one actor during import. New scalar values sit beside paired
 * added and removed sets for roles, addresses, phones and emails, plus changed extension fields
 * and related-actor fields. CheckIfModified reports whether any of these, or the base class's own
 * state, holds a change. ToString extends the base text with three of the new values.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ModificationInfo : Qualara.SyncTool.Sync.BaseClasses.BaseModificationInfo
{
    public string? NewPaymentTerm { get; set; }
    public string? NewDefaultPriceType { get; set; }
    public string? NewCategory { get; set; }
    public string? NewPreferredCommunication { get; set; }
    public string? NewAttention { get; set; }
    /// <summary>
    /// Created empty, so CheckIfModified can call Any() without a null check.
    /// </summary>
    public HashSet<Role?> AddedRoles { get; set; } = new HashSet<Role?>();
    public HashSet<Role?> RemovedRoles { get; set; } = new HashSet<Role?>();

    public HashSet<Address?> AddedAddresses { get; set; } = new HashSet<Address?>();
    public HashSet<Address?> RemovedAddresses { get; set; } = new HashSet<Address?>();

    public HashSet<ActorPhone?> AddedPhones { get; set; } = new HashSet<ActorPhone?>();
    public HashSet<ActorPhone?> RemovedPhones { get; set; } = new HashSet<ActorPhone?>();

    public HashSet<ActorEmail?> AddedEmails { get; set; } = new HashSet<ActorEmail?>();
    public HashSet<ActorEmail?> RemovedEmails { get; set; } = new HashSet<ActorEmail?>();

    public HashSet<EavFieldValue?> ModifiedEavFields { get; set; } = new HashSet<EavFieldValue?>();

    public Dictionary<RelatedActorField, string?> ModifiedRelatedActorFields { get; set; } = new Dictionary<RelatedActorField, string?>();

    /// <summary>
    /// Strings count as changed only when non-empty, except NewPreferredCommunication, where ""
    /// already counts because only null is excluded. Collections count when they hold at least one
    /// entry. The base result is checked first, and the first true value stops evaluation.
    /// </summary>
    protected override bool CheckIfModified()
    {
        return base.CheckIfModified() ||
            !string.IsNullOrEmpty(NewPaymentTerm) ||
            !string.IsNullOrEmpty(NewCategory) ||
            !string.IsNullOrEmpty(NewAttention) ||
            NewPreferredCommunication != null ||
            AddedRoles.Any() ||
            RemovedRoles.Any() ||
            AddedAddresses.Any() ||
            RemovedAddresses.Any() ||
            AddedPhones.Any() ||
            RemovedPhones.Any() ||
            AddedEmails.Any() ||
            RemovedEmails.Any() ||
            ModifiedEavFields.Any() ||
            ModifiedRelatedActorFields.Any();
    }

    /// <summary>
    /// Appends each non-null value as " Name value ", so an empty string still adds its label. For
    /// example, NewCategory "B" with the others null gives the base text followed by " NewCategory
    /// B ".
    /// </summary>
    public override string ToString()
    {
        var result = base.ToString();

        if (NewCategory != null)
        {
            result += $" NewCategory {NewCategory} ";
        }
        if (NewPaymentTerm != null)
        {
            result += $" NewPaymentTerm {NewPaymentTerm} ";
        }
        if (NewPreferredCommunication != null)
        {
            result += $" NewPreferredCommunication {NewPreferredCommunication} ";
        }
        return result;
    }
}
