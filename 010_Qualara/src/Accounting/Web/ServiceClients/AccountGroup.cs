/*
 * Account group carrying its per-culture resources, member accounts, kind, system flag, metadata
 * record id and creation and update audit info. Its display name is resolved through the
 * localizable base class.
 */
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountGroup Id={Id} SystemName={SystemName}")]
public class AccountGroup: LocalizableBase<AccountGroupResource> {
    public IReadOnlyList<AccountGroupResource> AccountGroupResources { get; set; }
    public List<IAccount> Accounts { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    /// <summary>
    /// The base class's GetLocalizedOrDefault picks the resource. When it returns null, the
    /// null-conditional makes DisplayName null instead of throwing.
    /// </summary>
    public string DisplayName => GetLocalizedOrDefault()?.DisplayName;
    public int Id { get; set; }
    public bool IsSystem { get; set; }
    public AccountGroupKind Kind { get; set; }
    public int MetadataRecordId { get; set; }
    public string SystemName { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }

    public AccountGroup() {
        // Accounts starts as an empty list so callers can add to it without a null check, but the
        // public setter can still replace it with null.
        Accounts = new List<IAccount>();
    }
}
