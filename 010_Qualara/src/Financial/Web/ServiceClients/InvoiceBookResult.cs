/*
 * Carries the outcome of booking an invoice: a result code plus error details grouped by kind,
 * such as missing or blocked account numbers, contra-account errors, failed stock allocations,
 * part-sale errors and used-VAT problems.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceBookResult
{
    public IReadOnlyList<int> BookingBlockedFinancialAccountNumbers { get; set; }
    public InvoiceBookResultCode Code { get; set; }
    public List<InvoiceItemContraAccountError> ContraAccountSetErrors { get; set; }
    public FailedStockAllocations FailedStockAllocations { get; set; }
    public List<EntityDescriptor> InstancesSoldBeforeCost { get; set; }
    public InstancesWorkflowTypeMismatch InstancesWorkflowTypeMismatch { get; set; }
    public IReadOnlyList<int> MissingFinancialAccountNumbers { get; set; }
    public IReadOnlyList<PartSaleError> PartSaleErrors { get; set; }
    public ProductRelationTypeRestrictionCheckResult ProductRelationTypeRestrictionCheckResult { get; set; }
    public List<EntityDescriptor> UsedItemsWithMissingUsedVat { get; set; }

    /// <summary>
    /// Only the three List properties start empty, so callers can add to them at once; the
    /// read-only lists and other details stay null until assigned.
    /// </summary>
    public InvoiceBookResult()
    {
        ContraAccountSetErrors = [];
        InstancesSoldBeforeCost = [];
        UsedItemsWithMissingUsedVat = [];
    }
}
