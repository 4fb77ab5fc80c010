/*
 * Pairs a label draft with its entry count.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LabelDraftInfo
    {
        public int EntriesCount { get; set; }
        public LabelDraft LabelDraft { get; set; }
    }
}
