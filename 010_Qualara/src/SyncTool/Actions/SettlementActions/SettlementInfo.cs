/*
 * Groups the entries to settle between one customer unit and one supplier unit. For each side it
 * holds the unit, the identifier, the actor and two product infos, and it also carries a total
 * amount and a date range.
 */
using System;
using System.Collections.Generic;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.SettlementActions
{
  public class SettlementInfo
  {
    public required List<SettlementEntry> Entries { get; init; }

    public required OrganizationalUnit CustomerOrganizationalUnit { get; init; }
    public required string CustomerIdentifier { get; init; }
    public required Actor Customer { get; init; }
    public required ProductInfo CustomerProductInfo { get; init; }
    public required ProductInfo CustomerTextProductInfo { get; init; }

    public required OrganizationalUnit SupplierOrganizationalUnit { get; init; }
    public required string SupplierIdentifier { get; init; }
    public required Actor Supplier { get; init; }
    public required ProductInfo SupplierProductInfo { get; init; }
    public required ProductInfo SupplierTextProductInfo { get; init; }

    public decimal TotalAmount { get; init; }
    public DateTimeOffset MinDate { get; init; }
    public DateTimeOffset MaxDate { get; init; }

    /// <summary>
    /// These two keys are the only settable members and start empty, so they can be filled in after
    /// the object has been built.
    /// </summary>
    public string InvoiceKey { get; set; } = string.Empty;
    public string PurchaseInvoiceKey { get; set; } = string.Empty;
  }
}
