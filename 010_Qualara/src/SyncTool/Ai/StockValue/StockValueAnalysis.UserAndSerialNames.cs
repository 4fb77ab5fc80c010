/*
 * Turns user ids into display names and product-instance ids into serial numbers for the
 * stock-value analysis, each through one batched service call resolved from the model controller.
 * Both lookups keep only positive ids, drop duplicates and cap the batch at 200. They return only
 * the entries that resolved, so callers must expect missing keys.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Security.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    private Dictionary<int, string> ResolveUserNames(IReadOnlyCollection<int> userIds)
    {
        // Ids past the first 200 distinct positive ones are never sent, so they get no name.
        var unique = userIds.Where(id => id > 0).Distinct().Take(200).ToList();
        var result = new Dictionary<int, string>();
        if (unique.Count == 0) return result;

        try
        {
            var response = _modelController.Resolve<ITrusteeApiServiceClient>().GetTrustees(
                new GetTrusteesRequest { Ids = unique });
            // A failed response yields an empty map rather than an error.
            if (response.IsFailed) return result;

            foreach (var trustee in response.UnwrapValue())
            {
                // Falls back to Name when DisplayName is blank; a trustee with both blank is left
                // out of the map.
                var displayName = string.IsNullOrWhiteSpace(trustee.DisplayName) ? trustee.Name : trustee.DisplayName;
                if (!string.IsNullOrWhiteSpace(displayName))
                {
                    result[trustee.Id] = displayName!;
                }
            }
        }
        catch
        {
            // User-name resolution is best-effort; never fail the analysis over a lookup.
        }

        return result;
    }

    private Dictionary<int, string> ResolveSerialNumbers(IReadOnlyCollection<int> instanceIds)
    {
        var unique = instanceIds.Where(id => id > 0).Distinct().Take(200).ToList();
        var result = new Dictionary<int, string>();
        if (unique.Count == 0) return result;

        try
        {
            var response = _modelController.Resolve<IProductInstanceApiServiceClient>()
                .GetProductInstancesByIds(new GetProductInstancesByIdsRequest { Ids = unique });
            if (response.IsFailed) return result;

            foreach (var entry in response.UnwrapValue())
            {
                // Each entry carries its own result: failed entries and blank serial numbers are
                // skipped, and the map is keyed by the entry's Key.
                if (!entry.IsSuccess()) continue;
                var instance = entry.GetValueOrDefault();
                if (instance is not null && !string.IsNullOrWhiteSpace(instance.SerialNumber))
                {
                    result[entry.Key] = instance.SerialNumber!;
                }
            }
        }
        catch
        {
            // Serial-number resolution is best-effort; never fail the analysis over a lookup.
        }

        return result;
    }
}
