/*
 * Checks that writing min/max levels for two products sends settings and toggle updates only for
 * the product the page lookup knows, and returns the given message for the other. The shared
 * gateway answers each endpoint with fixed JSON whatever the request, so every page lookup sees
 * only product 7. The requests this write makes are then read back from the gateway's call log and
 * deserialized to check their fields.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Json;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.Analysis;
using Qualara.SyncTool.Common.Bulk;
using Qualara.SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>
/// The min/max season switch writes the approved levels through the bulk product client: the purchase-quantity
/// settings of each product in its ou, and the product's toggle switched on when it did not use them yet.
/// </summary>
public class MinMaxTests
{
    [Fact]
    public void ApprovedLevelsAreWrittenAndAnUnknownProductIsReported()
    {
        var gateway = SyncToolHost.Gateway;
        var controller = new ModelController(new Model());
        controller.Model.ActiveSessionInfo.Token = "test-token";
        var json = controller.Resolve<IJsonService>();
        gateway.Reply("getProductPage", _ => json.Serialize(Response<ProductPageResult>.Create(new ProductPageResult
        {
            Entries = [new ProductPageEntry { Product = new Product { Id = 7, Identifier = "P7", DisplayName = "Ski", UsePurchaseQuantitySettings = false } }]
        })));
        gateway.Reply("updateProductPurchaseQuantitySettings", _ => json.Serialize(Response<Unit>.Create(Unit.Value)));
        gateway.Reply("updateProduct", _ => json.Serialize(Response<ProductUpdateResult>.Create(new ProductUpdateResult { Id = 7 })));

        // The gateway is static and shared with other tests, so the count taken here lets
        // Skip(before) ignore their calls.
        var before = gateway.Calls.Count;
        var client = new ProductBulkClient(controller);
        var catalog = new ProductBulkCatalog([], [], [], [], []);
        // Each write holds the ou, the product id and a period of min and max; product 8 is
        // missing from the page reply, so it should fail.
        var results = MinMaxWriter.Write(client, catalog,
            [new MinMaxWrite(3, 7, null, new MinMaxPeriod(2, 10)), new MinMaxWrite(3, 8, null, new MinMaxPeriod(1, 4))],
            "not found", CancellationToken.None);

        // Results come back in input order: product 7 succeeds with no error, and product 8
        // carries the "not found" message passed in.
        Assert.Equal([null, "not found"], results.Select(it => it.Error));
        var settings = gateway.Calls.Skip(before).Where(it => it.Path.EndsWith("/updateProductPurchaseQuantitySettings"))
            .Select(it => json.Deserialize<UpdateProductPurchaseQuantitySettingsCommand>(it.Body)).Single();
        // Traced from the first write: product 7, min 2, max 10, ou 3.
        Assert.Equal((7, 2, 10, 3), (settings.ProductId, settings.MinQuantity, settings.MaxQuantity, settings.OrganizationalUnitId.Value));
        var toggle = gateway.Calls.Skip(before).Where(it => it.Path.EndsWith("/updateProduct"))
            .Select(it => json.Deserialize<UpdateProductCommand>(it.Body)).Single();
        // The page reported UsePurchaseQuantitySettings false for product 7, so the product update
        // must switch it on.
        Assert.True(toggle.ModelUpdates.OfType<ChangeProductModelUpdate>().Single().UsePurchaseQuantitySettings.Value);
    }
}
