using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// The open sales of one register: the parked slots and, when there is one
/// to resume, the sale being rung. They are kept in the terminal's
/// <see cref="Outbox"/> as one named slot apiece, so a parked sale and the
/// one being rung are there again after the app is closed and reopened.
/// </summary>
public sealed class OpenSales(Outbox outbox, SnapshotCatalog catalog)
{
    /// <summary>
    /// The slot names are the keys the outbox stores under, so renaming either makes sales saved
    /// before the change unreadable on the next load.
    /// </summary>
    private const string CurrentSlot = "current";
    private const string ParkedSlot = "parked:";

    /// <summary>
    /// Replaces what is held with the register's open sales: the current
    /// sale, when there is one, and every parked sale by its slot. The whole
    /// set is rewritten each time, so what is held is what the last save said.
    /// </summary>
    public void Save(StoredSale? current, IEnumerable<KeyValuePair<int, ParkedSale>> parked)
    {
        // Built fresh each call, so a sale not passed in here is not written and is gone after the
        // save.
        var slots = new Dictionary<string, string>();

        if (current != null)
        {
            // With no current sale nothing is written under this key, and the next load returns a
            // null current sale with no lines.
            slots[CurrentSlot] = JsonSerializer.Serialize(current);
        }

        foreach (var (slot, sale) in parked)
        {
            // A parked sale is stored as a sale with a new id, no payments, no charges and no
            // shift balance or tendered amount, so any of those it had are not restored on load.
            var stored = new StoredSale(
                SaleId: System.Guid.NewGuid(),
                Lines: sale.Lines.Select(Store).ToList(),
                Payments: new List<SalePayment>(),
                GlobalDiscount: sale.GlobalDiscount,
                Customer: sale.Customer,
                Charges: new List<InvoiceCharge>(),
                Acquisition: sale.Acquisition,
                ParkedAt: sale.ParkedAt,
                Notes: sale.Notes,
                ReservationId: sale.ReservationId,
                DebtorSettlement: null,
                Deposit: null,
                InProduction: sale.InProduction);
            // The key is the prefix followed by the slot number, such as "parked:3"; the load
            // parses the number back from it.
            slots[ParkedSlot + slot] = JsonSerializer.Serialize(stored);
        }

        outbox.SaveOpenSales(slots);
    }

    /// <summary>
    /// What the last save held: the current sale with its lines restored
    /// against the catalog (none when there was no current sale) and the
    /// parked sales by slot.
    /// </summary>
    public OpenSalesSnapshot Load()
    {
        StoredSale? current = null;
        IReadOnlyList<BasketLine> currentLines = System.Array.Empty<BasketLine>();
        var parked = new Dictionary<int, ParkedSale>();

        foreach (var (slot, json) in outbox.LoadOpenSales())
        {
            var stored = JsonSerializer.Deserialize<StoredSale>(json);
            if (stored == null)
            {
                continue;
            }

            // Lines whose product no longer resolves come back null and are dropped, so a restored
            // sale can hold fewer lines than were saved.
            var lines = stored.Lines.Select(Restore).OfType<BasketLine>().ToList();
            // Any other key, or a parked key whose suffix is not an integer, is skipped without
            // error.
            if (slot == CurrentSlot)
            {
                (current, currentLines) = (stored, lines);
            }
            else if (slot.StartsWith(ParkedSlot, System.StringComparison.Ordinal)
                     && int.TryParse(slot.Substring(ParkedSlot.Length), out var position))
            {
                // InProduction is an init property outside the record's constructor, so it has to
                // be set here or a restored sale loses the flag.
                parked[position] = new ParkedSale(
                    Lines: lines,
                    GlobalDiscount: stored.GlobalDiscount,
                    Customer: stored.Customer,
                    Acquisition: stored.Acquisition,
                    ParkedAt: stored.ParkedAt,
                    Notes: stored.Notes,
                    ReservationId: stored.ReservationId) { InProduction = stored.InProduction };
            }
        }

        return new OpenSalesSnapshot(current, currentLines, parked);
    }

    /// <summary>The stored twin of a basket line — a product stored by id, the line's choices kept as the received values.</summary>
    public static StoredLine Store(BasketLine line) => new(
        line.Product.ProductId,
        line.Product.VariantId,
        line.Price,
        line.Quantity,
        line.IsOrdinalPriceForced,
        line.IsReturn,
        line.ManualDiscount,
        line.GiftCard,
        line.SalesOrder,
        line.ReturnOf,
        line.Supplements.ToList(),
        line.ExchangeLabels.ToList(),
        line.Instance,
        line.ClaimReason,
        line.ExcludedDiscountIds.ToList(),
        line.IncludedDiscountIds.ToList(),
        line.IsInstancePurchase,
        Location: line.Location);

    /// <summary>The basket line behind its stored twin; null when the snapshot it resolves against no longer carries the product, and the line is left out.</summary>
    private BasketLine? Restore(StoredLine stored)
    {
        try
        {
            // The list properties fall back to empty lists when stored JSON lacks them, so
            // restored lines never carry null lists.
            return new BasketLine(catalog.GetProduct(stored.ProductId, stored.VariantId), stored.Price, stored.Quantity, stored.IsOrdinalPriceForced)
            {
                IsReturn = stored.IsReturn,
                ManualDiscount = stored.ManualDiscount,
                GiftCard = stored.GiftCard,
                SalesOrder = stored.SalesOrder,
                ReturnOf = stored.ReturnOf,
                Supplements = stored.Supplements ?? new List<LineSupplement>(),
                ExchangeLabels = stored.ExchangeLabels ?? new List<LineExchangeLabel>(),
                Instance = stored.Instance,
                IsInstancePurchase = stored.IsInstancePurchase,
                ClaimReason = stored.ClaimReason,
                ExcludedDiscountIds = stored.ExcludedDiscountIds ?? new List<int>(),
                IncludedDiscountIds = stored.IncludedDiscountIds ?? new List<int>(),
                Location = stored.Location
            };
        }
        catch (System.InvalidOperationException)
        {
            // Only InvalidOperationException is treated as a missing product; any other exception
            // from the catalog propagates out of the load.
            return null;
        }
    }
}

/// <summary>Every open sale the register holds: the current sale (its lines ringing up, with the settings the screen stored alongside them) and the parked sales by slot.</summary>
public sealed record OpenSalesSnapshot(
    StoredSale? Current,
    IReadOnlyList<BasketLine> CurrentLines,
    IReadOnlyDictionary<int, ParkedSale> Parked);
