/*
 * Purchase invoice record as exchanged with the financial service: supplier, address and bank
 * details, dates, amounts, items, loading or discounts, attachments, approval data and accounting
 * flow relations, plus separate processing states for booking and payment. Child collections start
 * as empty lists, so a new instance can take entries without allocating them first. Navigation
 * properties sit beside their keys, as LastApprovalRequest does beside LastApprovalRequestId.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The debugger view shows only the Id.
    /// </summary>
    [DebuggerDisplay("PurchaseInvoice Id={Id}")]
    public class PurchaseInvoice
    {
        /// <summary>
        /// Nullable, as is the payment appendix number below; each can lack a value independently.
        /// </summary>
        public int? AccountingAppendixNumber { get; set; }
        public string AccountingBookingErrorMessage { get; set; }

        /// <summary>
        /// Links to accounting draft flows; each relation points back to this invoice through
        /// PurchaseInvoiceId.
        /// </summary>
        public IList<PurchaseInvoiceAccountingFlowRelation> AccountingFlows { get; set; } = new List<PurchaseInvoiceAccountingFlowRelation>();
        public int? AccountingPaymentAppendixNumber { get; set; }
        /// <summary>
        /// Booking processing state; payment processing has its own
        /// PaymentAccountingProcessingState.
        /// </summary>
        public AccountingProcessingState AccountingProcessingState { get; set; }
        public AddressDescriptor Address { get; set; }
        public PurchaseInvoiceApprovalData ApprovalData { get; set; }
        public IList<PurchaseInvoiceAttachment> Attachments { get; set; } = new List<PurchaseInvoiceAttachment>();
        /// <summary>
        /// Domestic bank details are plain strings; the international account number is kept apart
        /// in InternationalBankAccountNumber.
        /// </summary>
        public string BankAccountNumber { get; set; }
        public string BankIdentifierCode { get; set; }
        public string BankRegistrationNumber { get; set; }
        public DateTimeOffset? BookedAt { get; set; }

        /// <summary>
        /// Created at and by identification.
        /// </summary>
        public ModificationInfo CreatedInfo { get; set; }

        public CurrencyInfo Currency { get; set; }
        public DateTimeOffset? DeliveryDate { get; set; }
        public DateTimeOffset? DiscountDate { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// ExpectedTotal, TotalAmount and RemainingAmount are independent decimals; this type
        /// computes none of them from the items.
        /// </summary>
        public decimal ExpectedTotal { get; set; }
        public FikNumber FikNumber { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// Nullable key to an incoming EAN requisition.
        /// </summary>
        public int? IncomingEanRequisitionId { get; set; }
        public string InternationalBankAccountNumber { get; set; }
        public DateTimeOffset? InvoiceDate { get; set; }
        public bool IsBannedFromOutgoingPayments { get; set; }
        /// <summary>
        /// Navigation to the latest approval request; LastApprovalRequestId holds its key and may
        /// be null.
        /// </summary>
        public PurchaseInvoiceApprovalRequest LastApprovalRequest { get; set; }
        public int? LastApprovalRequestId { get; set; }

        /// <summary>
        /// Loading and discount.
        /// </summary>
        public IList<PurchaseLoadingOrDiscount> LoadingOrDiscounts { get; set; } = new List<PurchaseLoadingOrDiscount>();

        public int? NonStockAppendixId { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// Number without prefix.
        /// </summary>
        public int NumericIdentifier { get; set; }

        public OperatorDescriptor Operator { get; set; }

        /// <summary>
        /// Specifies the business profile identifier.
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        public OriginalInvoice OriginalInvoice { get; set; }

        /// <summary>
        /// Other actor that is responsible for the payment.
        /// </summary>
        public ActorDescriptor OtherPayer { get; set; }

        public AccountingProcessingState PaymentAccountingProcessingState { get; set; }
        public DateTimeOffset? PaymentDate { get; set; }
        public BankPaymentKind PaymentKind { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Invoice items.
        /// </summary>
        public IList<PurchaseInvoiceItem> PurchaseInvoiceItems { get; set; } = new List<PurchaseInvoiceItem>();

        public DateTimeOffset? ReBookedAt { get; set; }
        public decimal RemainingAmount { get; set; }
        public bool ShouldSkipStockBooking { get; set; }
        public PurchaseInvoiceState State { get; set; }
        public int? StockAppendixId { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Supplier descriptor and supplier financial data are held as separate objects.
        /// </summary>
        public SupplierDescriptor Supplier { get; set; }
        public SupplierFinancialData SupplierFinancialData { get; set; }
        public string SupplierReference { get; set; }
        public string SystemNote { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// Guid distinct from the integer Id.
        /// </summary>
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Updated at and by identification.
        /// </summary>
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
