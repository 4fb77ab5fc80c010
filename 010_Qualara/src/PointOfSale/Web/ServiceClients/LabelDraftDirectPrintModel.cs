/*
 * Bundles a label draft with its entries for direct printing; the constructor starts the entry
 * list empty, so callers can add entries without a null check.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LabelDraftDirectPrintModel
{
    public LabelDraft LabelDraft { get; set; }

    public List<LabelDraftEntryDirectPrintModel> LabelDraftEntries { get; set; }

    public LabelDraftDirectPrintModel()
    {
        LabelDraftEntries = new List<LabelDraftEntryDirectPrintModel>();
    }
}
