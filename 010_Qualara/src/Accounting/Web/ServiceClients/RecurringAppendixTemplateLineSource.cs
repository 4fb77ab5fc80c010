/*
 * Carries the input for one template line: the same values as a stored line, minus its Id,
 * TemplateId, SortOrder and navigation objects.
 */
namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>Input model for one line of a recurring appendix template.</summary>
public class RecurringAppendixTemplateLineSource
{
    /// <summary>
    /// Every property is required, so an object initializer must set each one, the nullable ids
    /// included, even when they are set to null.
    /// </summary>
    public required int? AccountId { get; set; }
    public required int? ActorId { get; set; }
    public required AccountingAllocationKind? AllocationKind { get; set; }
    public required decimal Amount { get; set; }
    public required int? ContraAccountId { get; set; }
    public required string Description { get; set; }
    public required int? DueDateOffsetDays { get; set; }
    public required EntryKind EntryKind { get; set; }
    public required int OrganizationalUnitId { get; set; }
    public required int? VatTypeId { get; set; }
}
