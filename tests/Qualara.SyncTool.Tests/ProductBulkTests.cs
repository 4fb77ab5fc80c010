/*
 * Covers two bulk product paths. In the first, a delete plan is run against gateway replies in
 * which product 7 is used by one subscription and by nothing else, with the option to delete or
 * disable turned on. In the second, an edit row is given a field it was not read with, and Undo is
 * then called on it. Neither test writes anything through the gateway.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.Bulk;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The bulk product changes and the edit sheet's rows: a delete plan with delete-or-disable on, and a row put back with Undo.
/// </summary>
public class ProductBulkTests
{
    [Fact]
    public void DeleteOrDisablePlansAProductInUseToBeDisabled()
    {
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        var json = controller.Resolve<IJsonService>();
        // Product 7 is in use by a subscription (the same answers as the subscription items import's test).
        var gold = new SalesSubscription { Id = 10, SystemName = "GOLD", Items = [new SalesSubscriptionItem { Id = 501, SubscriptionId = 10, Order = 1, ProductId = 7, Quantity = 1, DisplayName = "Visit" }] };
        // Both the page and the single-subscription lookup return the same GOLD subscription,
        // whose item refers to product 7.
        gateway.Reply("getSalesSubscriptionsPage", _ => json.Serialize(Response<GetSalesSubscriptionsPageResult>.Create(new GetSalesSubscriptionsPageResult { Entries = [gold], OverallEntryCount = 1 })));
        gateway.Reply("getSalesSubscription", _ => json.Serialize(Response<GetResult<SalesSubscription>>.Create(new GetResult<SalesSubscription>(GetResultCode.Success, gold))));
        // The financial, POS and settings lookups answer with empty results, so the subscription
        // item is the only usage found.
        gateway.Reply("getFinancialProductUsages", _ => json.Serialize(Response<FinancialProductUsagesResult>.Create(new FinancialProductUsagesResult())));
        gateway.Reply("getPosProductUsages", _ => json.Serialize(Response<PosProductUsagesResult>.Create(new PosProductUsagesResult())));
        gateway.Reply("getAllSettingValues", _ => json.Serialize(Response<List<SettingValueOnLevel>>.Create([])));

        // The text lookup returns each key unchanged, so After shows the resource key itself.
        var plan = new ProductDeleteChange().Plan(new ProductBulkClient(controller), new ProductBulkCatalog([], [], [], [], []),
            [new ProductRow(7, "P7", "Ski", 1, "Sport", [], [])], key => key, CancellationToken.None);

        // Because the product is in use, the plan marks a change, disables it instead of deleting
        // it, and reports no error.
        Assert.Equal((true, "BulkStateDisabledInUse", null), (plan.Single().Changes, plan.Single().After, plan.Single().Error));
    }

    [Fact]
    public void UndoDropsAValueOfAFieldTheReadDidNotHave()
    {
        // The row is built holding only DisplayName.
        var row = new ProductEditRow(7, "P7", new Dictionary<string, string> { ["DisplayName"] = "Ski" }, null, null, true, 0, true);
        // WebDisplayName is added after the row was built, so it has no value to go back to.
        row.Values["WebDisplayName"] = "Ski online";

        row.Undo();

        // After Undo the added value is gone and the row counts as unchanged.
        Assert.False(row.Changes);
    }
}
