/*
 * Answers the three stock-draft routes on the fake gateway, renders the drafts page, opens the
 * draft of kind 1 and switches to its lines view, then checks that the count view still reads
 * Optæl. The entries route answers an empty list, so the draft has no lines to show.
 */
using Qualara.PointOfSale.OfflinePos.App.Components;

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>Lagerkladder's count drafts, as Qualara (the gateway) lists them.</summary>
public sealed class StockCountTests : PosUi
{
    [Fact]
    public void An_optaelling_draft_opens_on_its_count_and_shows_its_lines_from_there()
    {
        Gateway.Answer("/api/inventory/stockDraft/getAllStockDraftsInfo", """[{"stockDraft":{"id":2,"displayName":"Status","kind":1},"stockDraftEntriesCount":0}]""");
        Gateway.Answer("/api/inventory/productLocation/getDefaultProductLocationOfStockOu", """{"resultCode":0,"value":{"id":1,"displayName":"Lager"}}""");
        Gateway.Answer("/api/inventory/stockDraftEntry/getStockDraftEntries", "[]");

        var page = Render<StockDraftsPage>();
        Click(page, ".pos-draft-row", "Status");
        Click(page, ".draft-lines-view", "Kladdens linjer");

        page.WaitForAssertion(() => Assert.Equal("Optæl", page.Find(".draft-count-view").TextContent));
    }
}
