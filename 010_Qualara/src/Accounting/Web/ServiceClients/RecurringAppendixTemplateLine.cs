/*
 * Holds one stored line of a recurring appendix template, giving the account, contra account and
 * VAT type both as nullable ids and as navigation objects, alongside actor, allocation kind,
 * amount, entry kind and integer Id, TemplateId and SortOrder values.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows an instance by reading Id by name, for example as
/// RecurringAppendixTemplateLine Id=7.
/// </summary>
[DebuggerDisplay("RecurringAppendixTemplateLine Id={" + nameof(Id) + "}")]
public class RecurringAppendixTemplateLine
{
    public FinancialAccount Account { get; set; }
    public int? AccountId { get; set; }
    public int? ActorId { get; set; }
    public AccountingAllocationKind? AllocationKind { get; set; }
    public decimal Amount { get; set; }
    public FinancialAccount ContraAccount { get; set; }
    public int? ContraAccountId { get; set; }
    public string Description { get; set; }
    public int? DueDateOffsetDays { get; set; }
    public EntryKind EntryKind { get; set; }
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }
    public int SortOrder { get; set; }
    public int TemplateId { get; set; }
    public VatType VatType { get; set; }
    public int? VatTypeId { get; set; }
}
