/*
 * Plain data holder implementing IAccount with settable properties; beside the shared account
 * fields it adds a SumKind Kind and a single AccountFromNumber, with no upper account number.
 */
namespace Qualara.Accounting.Web.ServiceClients;

using System.Diagnostics;

/// <summary>
/// The debugger shows each instance as the class name and its Id, for example SumFromAccount Id=42.
/// </summary>
[DebuggerDisplay("SumFromAccount Id={Id}")]
public class SumFromAccount: IAccount
{
    public int AccountFromNumber { get; set; }

    public AccountKind AccountKind { get; set; }

    public string Description { get; set; }

    public string DisplayName { get; set; }

    public AccountGuidance Guidance { get; set; }

    public int Id { get; set; }

    public bool IsDeleted { get; set; }

    public SumKind Kind { get; set; }

    public int MetadataRecordId { get; set; }

    public int Number { get; set; }

    public StandardAccount StandardAccount { get; set; }

    public int? StandardAccountId { get; set; }

    public StandardAccountSyncInfo StandardAccountSyncInfo { get; set; }
    public bool UsePageBreak { get; set; }
}
