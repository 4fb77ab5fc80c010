/*
 * Pairs a journal entry with the order create or edit change it carries.
 */
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed record PendingOrderCreate(JournalEntry Entry, CreateOrderChange Change);

public sealed record PendingOrderEdit(JournalEntry Entry, EditOrderChange Change);
