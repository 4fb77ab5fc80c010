/*
 * Holds a sales order quote with its customer, contact, currency, notes, EAV field values,
 * attachments and line items. The three collections start empty: EavFieldValues through a property
 * initializer, and the attachment and item lists in the constructor. A new quote can therefore be
 * added to without a null check. A quote can point at another quote through OriginalQuote and
 * OriginalQuoteId.
 */
using System.Diagnostics;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderQuote Id={Id}")]
    public class SalesOrderQuote : IDomainEntity, IEavEntity
    {
        public AddressDescriptor? Address { get; set; }

        public ContactPerson? ContactPerson { get; set; }

        public ModificationInfo? CreatedInfo { get; set; }

        public CurrencyInfo? Currency { get; set; }

        public SalesActorDescriptor? Customer { get; set; }

        public string? CustomerReferenceNumber { get; set; }

        public IList<EavFieldValue> EavFieldValues { get; set; } = new List<EavFieldValue>();

        public string? Email { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Identifier is a nullable string, while NumericIdentifier is a separate int that defaults
        /// to 0; neither is derived from the other here.
        /// </summary>
        public string? Identifier { get; set; }

        public string? InternalNote { get; set; }

        /// <summary>
        /// InternalNote and PublicNote each have a companion Source property; this class sets
        /// neither from the other.
        /// </summary>
        public string? InternalNoteSource { get; set; }

        public bool IsCostPriceOrder { get; set; }

        public bool IsExemptVat { get; set; }

        public int NumericIdentifier { get; set; }

        public OperatorDescriptor? Operator { get; set; }

        public int OrganizationalUnitId { get; set; }

        public SalesOrderQuote? OriginalQuote { get; set; }

        public int? OriginalQuoteId { get; set; }

        public string? PhoneNumber { get; set; }

        public SalesProductInstanceReference? ProductInstance { get; set; }

        public string? PublicNote { get; set; }

        public string? PublicNoteSource { get; set; }

        public ContactPerson? Requestor { get; set; }

        public string? RequisitionNumber { get; set; }

        public List<SalesOrderQuoteAttachment> SalesOrderQuoteAttachments { get; set; }

        public List<SalesOrderQuoteItem> SalesOrderQuoteItems { get; set; }

        public SalesOrderQuoteState? State { get; set; }

        public string? Subject { get; set; }

        /// <summary>
        /// TotalAmount is a stored value; nothing here sums it from SalesOrderQuoteItems.
        /// </summary>
        public decimal TotalAmount { get; set; }

        public SalesOrderType? Type { get; set; }

        public Guid UniqueId { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }

        public SalesOrderQuote()
        {
            SalesOrderQuoteAttachments = [];
            SalesOrderQuoteItems = [];
        }
    }
}
