/*
 * Partial update of a sales order's header: organizational units, customer and requisition
 * references, notes, invoice and promised completion dates, VAT and cost price flags, payment
 * term, other payer, parent order, order type, a shipment id and the subject. Every member is
 * Optional and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderModelUpdate : IModelUpdateContract<SalesOrder>
{
    /// <summary>
    /// This id wraps int? and may be set to null, while OrganizationalUnitId and SalesOrderTypeId
    /// below wrap plain ints and cannot be.
    /// </summary>
    public Optional<int?> CollectAtOrganizationalUnitId { get; set; }

    public Optional<string> CustomerReferenceNumber { get; set; }

    public Optional<string> InternalNoteSource { get; set; }

    public Optional<DateTimeOffset?> InvoiceDate { get; set; }

    public Optional<bool> IsCostPriceOrder { get; set; }

    public Optional<bool> IsExemptVat { get; set; }

    public Optional<bool> IsPaymentTermChangedManually { get; set; }

    /// <summary>
    /// MaxTotal wraps decimal?, so a set value may be null.
    /// </summary>
    public Optional<decimal?> MaxTotal { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public Optional<SalesActorDescriptor> OtherPayer { get; set; }

    public Optional<ParentSalesOrder> ParentSalesOrder { get; set; }

    public Optional<PaymentTermInfo> PaymentTerm { get; set; }

    public Optional<DateTimeOffset?> PromisedCompletionDate { get; set; }

    public Optional<string> PublicNoteSource { get; set; }

    public Optional<string> RequisitionNumber { get; set; }

    public Optional<int> SalesOrderTypeId { get; set; }

    public Optional<int?> ShipmondoShipmentId { get; set; }

    public Optional<string> Subject { get; set; }
}
