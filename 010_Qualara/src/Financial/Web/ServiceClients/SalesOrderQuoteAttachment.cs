/*
 * Describes a file attached to a sales order quote: its media item id, file name, MIME type,
 * title, an optional attachment type and whether it should go into email.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderQuoteAttachment Id={Id}")]
    public class SalesOrderQuoteAttachment
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public string? FileName { get; set; }

        /// <summary>
        /// FinancialAttachmentType and its nullable key are set independently.
        /// </summary>
        public FinancialAttachmentType? FinancialAttachmentType { get; set; }

        public int? FinancialAttachmentTypeId { get; set; }

        public int Id { get; set; }

        public int MediaItemId { get; set; }

        public string? MimeType { get; set; }

        public int SalesOrderQuoteId { get; set; }

        public bool ShouldBeIncludedInEmail { get; set; }

        public string? Title { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
