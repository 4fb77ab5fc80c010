/*
 * Tests the discounts import over a semicolon-separated CSV in a temp folder, against the shared
 * gateway. Step writes the file, maps its columns to the action's fields and registers the replies
 * the action reads. getDiscountsPage answers with the kept list on its first page. Step then
 * initializes the controller and selects the Discounts action. Run processes that action as an
 * update run and returns a copy of the recorded calls. The assistant cases hand the prepared
 * controller to ImportAssistantTools instead, which does the dry runs and step runs itself.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.DiscountsImportAction;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.Common;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The discounts import, run as a step: a new discount is created under the display name its row maps, and the
/// changed period of a kept discount reaches its update; the import assistant's dry run of it counts the kept
/// discounts it would change.
/// </summary>
public class DiscountImportTests
{
    [Fact]
    public void NewDiscountIsCreatedWithItsDisplayName()
    {
        // From and To are empty and nothing is kept, so SPRING10 must be created.
        var (calls, json) = Run("SPRING10;Spring sale;10;PercentOrFixedAmount;;\n", []);

        // Selected by SystemName, because the gateway's calls are shared with the other cases.
        var create = calls.Where(it => it.Path.EndsWith("/createDiscount")).Select(it => json.Deserialize<CreateDiscountCommand>(it.Body))
            .Single(it => it.SystemName == "SPRING10");
        Assert.Equal("Spring sale", create.DisplayName);
    }

    [Fact]
    public void ProductsListedWithASpaceAfterTheCommaAreAllAddedToTheNewDiscount()
    {
        // The Products value "P1, P2" has a space after the comma, and both codes must still be
        // recognized.
        var (controller, json) = Step("SPRING10;Spring sale;10;PercentOrFixedAmount;;;P1, P2\n", [], withProducts: true);
        // Registered after Step on the same gateway, so this reply serves the run below. Its first
        // page holds P1 as 501 and P2 as 502.
        SyncToolHost.Gateway.Reply("getProductPage", body => json.Serialize(Response<ProductPageResult>.Create(new ProductPageResult
        {
            Entries = json.Deserialize<GetProductPageRequest>(body).Offset == 0
                ? [new ProductPageEntry { Product = new Product { Id = 501, Identifier = "P1" } }, new ProductPageEntry { Product = new Product { Id = 502, Identifier = "P2" } }]
                : [],
        })));
        controller.Model.OnlyCompare = false;
        controller.Model.SelectedAction.Process(CancellationToken.None);

        // Last, not Single: the first case also posts a SPRING10 create on the same gateway, so
        // the newest one is this run's.
        var create = SyncToolHost.Gateway.Calls.Where(it => it.Path.EndsWith("/createDiscount")).Select(it => json.Deserialize<CreateDiscountCommand>(it.Body))
            .Last(it => it.SystemName == "SPRING10");
        // The ids are ordered before the comparison, so the order in which the products are added
        // does not matter.
        Assert.Equal([501, 502], create.ModelUpdates.OfType<AddProductModelUpdate>().Select(it => it.ProductId).Order());
    }

    [Fact]
    public void ChangedPeriodReachesTheUpdate()
    {
        // Kept discount 71 has one period. The row repeats its name, kind and 5 percent but gives
        // a later period, so only FromDate and ToDate differ.
        var kept = new Discount
        {
            Id = 71, SystemName = "SUMMER5", DisplayName = "Summer", Kind = DiscountKind.PercentOrFixedAmount,
            Amount = new PercentOrFixed { Kind = AmountKind.Percent, Value = 5 },
            FromDate = new DateTimeOffset(2026, 6, 1, 0, 0, 0, TimeSpan.Zero), ToDate = new DateTimeOffset(2026, 6, 30, 0, 0, 0, TimeSpan.Zero),
        };
        var (calls, json) = Run("SUMMER5;Summer;5;PercentOrFixedAmount;2026-07-01T00:00:00Z;2026-07-31T00:00:00Z\n", [kept]);

        // Only the update for entity 71 is read, and it must hold exactly one
        // UpdateDiscountModelUpdate.
        var update = calls.Where(it => it.Path.EndsWith("/updateDiscount")).Select(it => json.Deserialize<UpdateDiscountCommand>(it.Body))
            .Single(it => it.EntityId == 71).ModelUpdates.OfType<UpdateDiscountModelUpdate>().Single();
        Assert.Equal(new DateTimeOffset(2026, 7, 1, 0, 0, 0, TimeSpan.Zero), update.FromDate.Value);
        Assert.Equal(new DateTimeOffset(2026, 7, 31, 0, 0, 0, TimeSpan.Zero), update.ToDate.Value);
        Assert.Null(update.DisplayName); // unchanged
    }

    [Fact]
    public void TheAssistantsDryRunCountsTheKeptDiscountsItWouldChange()
    {
        // SystemName is the upper-cased name plus "5": "Summer" gives SUMMER5, which matches the
        // code in the row.
        Discount Kept(int id, string name) => new() { Id = id, SystemName = name.ToUpper() + "5", DisplayName = name, Kind = DiscountKind.PercentOrFixedAmount,
            Amount = new PercentOrFixed { Kind = AmountKind.Percent, Value = 5 } };
        // Both rows rename a kept discount, "Summer" to "Summer sale" and "Winter" to "Winter
        // sale", while the codes and amounts stay the same.
        var (controller, _) = Step("SUMMER5;Summer sale;5;PercentOrFixedAmount;;\nWINTER5;Winter sale;5;PercentOrFixedAmount;;\n", [Kept(71, "Summer"), Kept(72, "Winter")]);

        // The step is not processed first. The dry run reads the same prepared controller.
        var result = new ImportAssistantTools(controller).DryRun(full: true);

        // Only the total of the two counts is checked, so the test holds however the two changes
        // are split between them.
        Assert.Equal(2, result.Existing!.OursChanged + result.Existing.SaperaOwnChanged);
    }

    [Fact]
    public void TheAssistantsDryRunAfterTwoRunsCountsTheDiscountItsFirstRunCreatedAsOurs()
    {
        // kept starts empty and is the very list the getDiscountsPage reply returns, so adding to
        // it later changes what the next run sees.
        var kept = new List<Discount>();
        var (controller, _) = Step("AUTUMN10;Autumn sale;10;PercentOrFixedAmount;;\n", kept);
        var step = controller.Model.Settings.ActiveStepSettings;
        controller.Model.Settings.StepSettings.Add(step); // as the assistant's propose_step keeps it
        var file = step.FullPath;
        // ConfirmNonShadowRun returns true, so any confirmation the tools ask for before a run
        // that is not a shadow run is granted.
        var tools = new ImportAssistantTools(controller) { ConfirmNonShadowRun = () => Task.FromResult(true) };
        // The first run finds nothing kept and creates AUTUMN10, and createDiscount answers id 70.
        tools.RunStep(file);
        // The discount is now kept under that same id 70, so the second run finds it already
        // there.
        kept.Add(new Discount { Id = 70, SystemName = "AUTUMN10", DisplayName = "Autumn sale", Kind = DiscountKind.PercentOrFixedAmount,
            Amount = new PercentOrFixed { Kind = AmountKind.Percent, Value = 10 } });
        Thread.Sleep(1000); // the record files are named to the second
        tools.RunStep(file);
        // The row is renamed only after both runs, so the dry run sees exactly one change, on the
        // discount that the first run created.
        File.WriteAllText(file, File.ReadAllText(file).Replace("Autumn sale", "Autumn offer"));

        var result = tools.DryRun(full: true);

        // One change counted as ours and none as the system's own: the discount is the one this
        // tool's earlier run created.
        Assert.Equal((1, 0), (result.Existing!.OursChanged, result.Existing.SaperaOwnChanged));
    }

    /// <summary>Imports <paramref name="rows"/> (after a header) against a gateway keeping <paramref name="kept"/>.</summary>
    private static (List<(string Path, string Body)> Calls, IJsonService Json) Run(string rows, List<Discount> kept)
    {
        // Run asserts that Errors is empty, so each caller also fails on any model error. ToList
        // copies the calls, so later requests do not change the returned list.
        var (controller, json) = Step(rows, kept);
        controller.Model.OnlyCompare = false;
        controller.Model.SelectedAction.Process(CancellationToken.None);

        Assert.Empty(controller.Model.Errors);
        return (SyncToolHost.Gateway.Calls.ToList(), json);
    }

    /// <summary>The discounts step over <paramref name="rows"/> (after a header), against a gateway keeping <paramref name="kept"/>.</summary>
    private static (ModelController Controller, IJsonService Json) Step(string rows, List<Discount> kept, bool withProducts = false)
    {
        // Each call gets a new temp folder, so each step reads only its own discounts.csv.
        var file = Path.Combine(Directory.CreateTempSubdirectory("synctool-discounts").FullName, "discounts.csv");
        // The header names the source columns that the mappings refer to. Products is added only
        // when withProducts is set.
        File.WriteAllText(file, "Code;Name;Pct;Kind;From;To" + (withProducts ? ";Products" : "") + "\n" + rows);
        (string, string)[] mappings = [(DiscountsImportAction.SystemName, "Code"), (DiscountsImportAction.DisplayName, "Name"), (DiscountsImportAction.Percent, "Pct"),
            (DiscountsImportAction.Kind, "Kind"), (DiscountsImportAction.FromDate, "From"), (DiscountsImportAction.ToDate, "To")];
        // The ProductIdentifiers mapping is appended only when the file has the Products column.
        var controller = SyncToolHost.ControllerFor(file, withProducts ? [.. mappings, (DiscountsImportAction.ProductIdentifiers, "Products")] : mappings);
        var step = controller.Model.Settings.ActiveStepSettings;
        step.Delimiter = ";";
        controller.Model.ActiveSessionInfo.Token = "test-token";
        // "Main" matches the DisplayName of the one unit that getOrganizationalUnits returns.
        controller.Model.ActiveSessionInfo.OrganizationalUnit = "Main";
        var json = controller.Resolve<IJsonService>();

        var gateway = SyncToolHost.Gateway;
        gateway.Reply("getOrganizationalUnits", _ => json.Serialize(Response<IList<OrganizationalUnit>>.Create([new OrganizationalUnit { Id = 1, DisplayName = "Main" }])));
        gateway.Reply("getStockSetup", _ => json.Serialize(Response<StockSetup>.Create(new StockSetup { StockOuSettings = [] })));
        gateway.Reply("createEventLogRecord", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("getSearchTagPage", _ => json.Serialize(Response<SearchTagPageResult>.Create(new SearchTagPageResult { Entries = [] })));
        gateway.Reply("getDebtorCategoriesByOrganizationalUnit", _ => json.Serialize(Response<IReadOnlyList<DebtorCategory>>.Create(new List<DebtorCategory>())));
        gateway.Reply("getProductCategories", _ => json.Serialize(Response<IList<ProductCategory>>.Create([])));
        // Only offset 0 returns kept. Later offsets get an empty page, so paging ends after one
        // page.
        gateway.Reply("getDiscountsPage", body => json.Serialize(Response<DiscountPagedResult>.Create(new DiscountPagedResult
        {
            Entries = json.Deserialize<GetDiscountsPageRequest>(body).Offset == 0 ? kept : [],
        })));
        // Every create answers id 70, which is the id the two-run case gives its kept AUTUMN10.
        gateway.Reply("createDiscount", _ => json.Serialize(Response<int>.Create(70)));
        gateway.Reply("updateDiscount", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));

        controller.Initialize();
        var action = controller.Model.Actions["Discounts"];
        controller.Model.SelectedAction = action;
        // Parameters are added with their defaults, and none is changed here.
        foreach (var parameter in action.GetParameters())
        {
            step.Parameters.Add(parameter);
        }
        return (controller, json);
    }
}
