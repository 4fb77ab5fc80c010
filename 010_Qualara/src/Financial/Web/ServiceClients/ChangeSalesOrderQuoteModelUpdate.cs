/*
 * Changes header fields of a SalesOrderQuote, such as subject, notes, reference and requisition
 * numbers, VAT exemption and organizational unit; no member is required, so any subset can be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeSalesOrderQuoteModelUpdate : IModelUpdateContract<SalesOrderQuote> {
        public Optional<string> CustomerReferenceNumber { get; set; }
        public Optional<string> InternalNoteSource { get; set; }

        public Optional<bool> IsCostPriceOrder { get; set; }

        public Optional<bool> IsExemptVat { get; set; }

        /// <summary>
        /// OrganizationalUnitId and SalesOrderTypeId have plain int payloads, so null is not a
        /// value they can hold.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }

        public Optional<string> PublicNoteSource { get; set; }

        public Optional<string> RequisitionNumber { get; set; }

        public Optional<int> SalesOrderTypeId { get; set; }

        public Optional<string> Subject { get; set; }
    }
}
