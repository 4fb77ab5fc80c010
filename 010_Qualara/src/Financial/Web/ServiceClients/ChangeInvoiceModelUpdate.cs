/*
 * Update contract for invoice header fields against InvoiceModificationContext: date, notes,
 * references, other payer, contact person and requestor, payment term, VAT and cost-price flags,
 * and organizational unit. Every field is optional and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    /// <summary>
    /// The manual-change flags for EAN requisites and payment term are plain bools. No EAN
    /// requisites value appears in this class, and PaymentTerm is set separately.
    /// </summary>
    public Optional<bool> AreEanRequisitesChangedManually { get; set; }
    public Optional<ContactPerson> ContactPerson { get; set; }
    public Optional<string> CustomerReferenceNumber { get; set; }
    public Optional<string> InternalNoteSource { get; set; }
    /// <summary>
    /// The inner DateTimeOffset? lets a null invoice date be passed inside the Optional.
    /// </summary>
    public Optional<DateTimeOffset?> InvoiceDate { get; set; }
    public Optional<bool> IsCostPriceInvoice { get; set; }
    public Optional<bool> IsExemptVat { get; set; }
    public Optional<bool> IsPaymentTermChangedManually { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<CustomerDescriptor> OtherPayer { get; set; }
    public Optional<decimal> PaymentInProgressAmount { get; set; }
    public Optional<PaymentTermInfo> PaymentTerm { get; set; }
    public Optional<string> PublicNoteSource { get; set; }
    public Optional<ContactPerson> Requestor { get; set; }
    public Optional<string> RequisitionNumber { get; set; }
    public Optional<string> Subject { get; set; }
}
