/*
 * Plain data holder implementing IAccount with the shared account fields only, lacking the Kind
 * and account number members that the two sum account classes add.
 */
namespace Qualara.Accounting.Web.ServiceClients;

using System.Diagnostics;

/// <summary>
/// The debugger shows TextAccount Id= and the Id.
/// </summary>
[DebuggerDisplay("TextAccount Id={Id}")]
public class TextAccount: IAccount
{
    public AccountKind AccountKind { get; set; }

    public string Description { get; set; }

    public string DisplayName { get; set; }

    public AccountGuidance Guidance { get; set; }

    public int Id { get; set; }

    public bool IsDeleted { get; set; }

    public int MetadataRecordId { get; set; }

    public int Number { get; set; }

    public StandardAccount StandardAccount { get; set; }

    public int? StandardAccountId { get; set; }

    public StandardAccountSyncInfo StandardAccountSyncInfo { get; set; }
    public bool UsePageBreak { get; set; }
}
