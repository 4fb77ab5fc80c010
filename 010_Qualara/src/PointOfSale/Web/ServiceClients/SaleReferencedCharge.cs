/*
 * Describes a charge referenced by a sale: external id, identifier, kind, total, amount to pay,
 * remaining amount, and print and legacy flags.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleReferencedCharge Id={Id}")]
public class SaleReferencedCharge {
    public decimal AmountToPay { get; set; }
    public int ExternalId { get; set; }
    public int Id { get; set; }
    public string Identifier { get; set; }
    public bool IsAmountToPayImmutable { get; set; }
    public bool IsLegacy { get; set; }
    public bool IsPrintNeeded { get; set; }
    public SaleReferencedChargeKind Kind { get; set; }
    public bool PrintInitialServiceDocumentsOnSaleComplete { get; set; }
    /// <summary>
    /// RemainingAmount is stored separately from TotalAmount and AmountToPay instead of being
    /// computed from them.
    /// </summary>
    public decimal RemainingAmount { get; set; }
    public int SaleId { get; set; }
    public decimal TotalAmount { get; set; }

    public SaleReferencedCharge() { }
}
