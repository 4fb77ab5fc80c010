/*
 * Sort request for quote attachments; both the property and the direction are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderQuoteAttachmentSortInfo
    {
        public required SalesOrderQuoteAttachmentSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
