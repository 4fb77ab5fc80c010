/*
 * Minimal product view for label candidates, with id, display value and global trade item number;
 * only Id is shown in the debugger.
 */
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("LabelDraftEntryCandidateProductDescriptor Id={Id}")]
    public class LabelDraftEntryCandidateProductDescriptor
    {
        public string DisplayValue { get; set; }
        public string GlobalTradeItemNumber { get; set; }
        public int Id { get; set; }
    }
}
