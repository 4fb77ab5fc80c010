/*
 * One page of quote attachments. Entries starts empty, and OverallEntryCount is nullable and not
 * derived from Entries.Count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderQuotesAttachmentPagedResult : IPageResult<SalesOrderQuoteAttachment>
    {
        public IList<SalesOrderQuoteAttachment> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public SalesOrderQuotesAttachmentPagedResult()
        {
            Entries = [];
        }
    }
}
