/*
 * Page of workflow messages under IPageResult; the constructor seeds Entries with an empty list so
 * a fresh page never holds null there, while OverallEntryCount is nullable.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowMessagePageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<CommunicationWorkflowMessage>
    {
        public IList<CommunicationWorkflowMessage> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public CommunicationWorkflowMessagePageResult()
        {
            Entries = new List<CommunicationWorkflowMessage>();
        }
    }
}
