/*
 * Page of communication workflows under IPageResult; the constructor seeds Entries with an empty
 * list, so an unfilled page enumerates as empty.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowPageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<CommunicationWorkflow>
    {
        public IList<CommunicationWorkflow> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public CommunicationWorkflowPageResult()
        {
            Entries = new List<CommunicationWorkflow>();
        }
    }
}
