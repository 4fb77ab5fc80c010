/*
 * One page of sales order attachments; Entries starts empty and OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersAttachmentPagedResult : IPageResult<SalesOrderAttachment>
    {
        public IList<SalesOrderAttachment> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public SalesOrdersAttachmentPagedResult()
        {
            Entries = [];
        }
    }
}
