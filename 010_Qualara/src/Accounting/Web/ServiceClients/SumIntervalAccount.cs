/*
 * Plain data holder implementing IAccount with the same fields as SumFromAccount plus
 * AccountToNumber, so it carries a from and a to account number pair.
 */
namespace Qualara.Accounting.Web.ServiceClients;

using System.Diagnostics;

/// <summary>
/// The debugger shows SumIntervalAccount Id= followed by the Id value.
/// </summary>
[DebuggerDisplay("SumIntervalAccount Id={Id}")]
public class SumIntervalAccount: IAccount
{
    public int AccountFromNumber { get; set; }

    public AccountKind AccountKind { get; set; }

    /// <summary>
    /// Paired with AccountFromNumber; the two numbers are stored exactly as they are set.
    /// </summary>
    public int AccountToNumber { get; set; }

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
