/*
 * Reads a product's variants from the inventory service as display rows and writes an edited row
 * back as one partial update. Both methods make their service call through the register session's
 * CallAsync with a resolved variant client and unwrap the reply. SaveAsync compares against its
 * before row as ListAsync produced it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Hanterar en artikels enskilda varianter. Vi kan bara redigera det enkla: namn, nr, GTIN, pris,
/// aktiv.
/// </summary>
public sealed class ProductVariants(RegisterAccess access)
{
    public async Task<IReadOnlyList<VariantRow>> ListAsync(int productId) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            var variants = (await clients.Resolve<IProductVariantApiServiceAsyncClient>()
                .GetProductVariantsAsync(new GetProductVariantsRequest { ProductId = productId.ToOptional() }))
                .UnwrapValue();
            // Rows follow the server's Order value. A missing display name becomes an empty
            // string, and a blank identifier or GTIN becomes null, so SaveAsync compares its
            // cleaned values against these.
            return variants.OrderBy(it => it.Order)
                .Select(it => new VariantRow(it.Id, it.DisplayName ?? "", Blank(it.Identifier),
                    Blank(it.GlobalTradeItemNumber), it.CostPriceRootValue, it.IsEnabledRootValue))
                .ToList();
        }, "ListAsync");

    /// <summary>
    /// Skickar bara det som ändrats — en variantredigering är flera optionals i samma ändring, så
    /// vi bygger den ett fält i taget.
    /// </summary>
    public async Task SaveAsync(VariantRow before, VariantRow after)
    {
        var change = new ChangeProductVariantModelUpdate();
        var changed = false;
        // The trimmed new name is compared with the stored one, and a blank name is never sent, so
        // clearing the field leaves the name unchanged.
        if (after.Name.Trim() != before.Name && !string.IsNullOrWhiteSpace(after.Name))
        {
            change.DisplayName = new Optional<string> { Value = after.Name.Trim() };
            changed = true;
        }
        if (Blank(after.Identifier) != before.Identifier)
        {
            var value = Blank(after.Identifier);
            // A blanked identifier is not sent. With before "A1" and after "  ", the cleaned value
            // is null: it differs from "A1" but is skipped, so the identifier stays "A1".
            if (value != null)
            {
                change.Identifier = value.ToOptional();
                changed = true;
            }
        }
        if (Blank(after.Gtin) != before.Gtin)
        {
            // Unlike the identifier, a blank GTIN is sent as an optional holding null.
            change.GlobalTradeItemNumber = new Optional<string> { Value = Blank(after.Gtin) };
            changed = true;
        }
        if (after.CostPrice != before.CostPrice)
        {
            change.CostPrice = new Optional<decimal?> { Value = after.CostPrice };
            changed = true;
        }
        if (after.IsEnabled != before.IsEnabled)
        {
            change.IsEnabled = after.IsEnabled.ToOptional();
            changed = true;
        }
        // When no field differs, no update call is made.
        if (!changed)
            return;

        await access.Session.CallAsync(async (IAppContainer clients) =>
            (await clients.Resolve<IProductVariantApiServiceAsyncClient>().UpdateProductVariantAsync(new UpdateProductVariantCommand
            {
                EntityId = before.Id,
                ModelUpdates = [change],
            })).UnwrapValue(), "SaveAsync");
    }

    private static string? Blank(string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
}
