/*
 * Update for a RecurringAppendixTemplate that adds one line. The line holds an amount, account and
 * contra account, actor, VAT type, allocation kind, entry kind, description, due date offset in
 * days and organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddRecurringAppendixTemplateLineModelUpdate : IModelUpdateContract<RecurringAppendixTemplate>, IModelUpdate {
    /// <summary>
    /// Every member is required, including the nullable ones, so an initializer must state null
    /// explicitly for AccountId and the others instead of leaving them out.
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
