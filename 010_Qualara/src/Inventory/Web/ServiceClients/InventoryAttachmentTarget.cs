/*
 * A flag set of attachment targets whose values are powers of two; for example, Invoice |
 * SalesOrder is 5, and None is 0.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients;

[Flags]
public enum InventoryAttachmentTarget
{
    None = 0,
    Invoice = 1,
    SalesOrderQuote = 2,
    SalesOrder = 4
}
