using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common.Bulk;
using NLog;

namespace Qualara.SyncTool.Common.Analysis;

// Skrivning via service-kontraktet. Min/max skrivs tillsammans med befintlig
// DeliveryPacketSize och varningsflagga, med läsningen scopad per OU. ChangeProductModelUpdate
// exponerar inte min/maxQuantity — utan UsePurchaseQuantitySettings = true används inte
// produktens egna värden; variant-producten har sin egen inställningsmodell.
public static class MinMaxWriter
{
    public static IReadOnlyList<(MinMaxWrite Write, string? Error)> Write(
        ProductBulkClient client,
        ProductBulkCatalog catalog,
        IReadOnlyList<MinMaxWrite> writes,
        string productNotFound,
        CancellationToken cancellationToken)
    {
        var results = new List<(MinMaxWrite, string?)>();
        // Products are loaded once per OU so packet settings and the toggle are read in that OU's
        // scope.
        foreach (var oug in writes.GroupBy(it => it.OuId))
        {
            var productIds = oug.Select(it => it.ProductId).Distinct().ToList();
            var current = client.Load(productIds, catalog, cancellationToken, oug.Key)
                .ToDictionary(it => it.Id);
            foreach (var write in oug)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Each write gets its own result; a failure does not stop later writes, only
                // cancellation does.
                results.Add((write, WriteOne(client, current, write, productNotFound)));
            }
        }

        return results;
    }

    private static string? WriteOne(
        ProductBulkClient client,
        Dictionary<int, ProductRow> current,
        MinMaxWrite write,
        string productNotFound)
    {
        if (!current.TryGetValue(write.ProductId, out var product))
        {
            return productNotFound;
        }

        // A missing target writes 0/0, and since Max is then 0 the toggle is never switched on.
        var target = write.Target ?? new MinMaxPeriod(0, 0);
        string? error;

        if (write.VariantId is { } variantId)
        {
            // Variant packet settings are read per call, so existing packet size and warning flag
            // survive the min/max write; a missing setting writes no packet size and false.
            var settings = client.VariantPurchaseQuantity(variantId, write.OuId);
            error = client.UpdateVariantPurchaseQuantity(
                variantId, target.Min, target.Max,
                settings?.DeliveryPacketSize,
                settings?.WarnIfDeliveryPacketSizeIsNotMet ?? false,
                write.OuId);
        }
        else
        {
            var settings = product.PurchaseQuantity;
            error = client.UpdatePurchaseQuantity(
                product.Id, target.Min, target.Max,
                settings?.DeliveryPacketSize,
                settings?.WarnIfDeliveryPacketSizeIsNotMet ?? false,
                write.OuId);
        }

        // Ostyrd produkt (toggeln av): slå på UsePurchaseQuantitySettings så att de skrivna
        // värdena används. Flaggan finns bara på produkten. Bara när värden faktiskt
        // skrevs; toggle-only triggar aldrig.
        if (error is null && target.Max > 0 && !product.UsePurchaseQuantitySettings)
        {
            error = client.Update(product.Id, new List<IModelUpdateContract<ProductUpdateModel>>
            {
                new ChangeProductModelUpdate { UsePurchaseQuantitySettings = true.ToOptional() }
            });

            if (error is null)
            {
                // Återanvänd batchminnet för nästa variant på samma moder.
                current[product.Id] = product with { UsePurchaseQuantitySettings = true };
            }
        }

        return error;
    }
}
