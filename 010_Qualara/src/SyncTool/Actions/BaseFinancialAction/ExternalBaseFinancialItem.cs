/*
 * Holds one financial line as read from a source record; nullable fields left blank by the source
 * can later be filled from product and accounting lookups.
 */
namespace Qualara.SyncTool.Actions.BaseFinancialAction;

public class ExternalBaseFinancialItem
{
  public int ItemOrder;
  public decimal? AwaitsDeliveryQuantity;
  public int? ContraAccountAccountNumber;
  public string DisplayName = null!;
  public int? DiscountAccountNumber;
  public int? SaleFinancialAccountNumber;
  public int? UsedVatFinancialAccountNumber;
  public decimal? UsedVatRate;
  public int? VatAccountNumber;
  public decimal? VatRate;
  public bool? IsExemptVat;
  public string? LocationDisplayName = null!;
  public decimal? ManualDiscountAmount;
  public decimal? CostPrice;
  /// <summary>
  /// GetSourceData may flip the sign of this field together with Quantity, keeping any negative
  /// sign on the quantity.
  /// </summary>
  public decimal Price;
  public decimal Quantity;

  public string? ProductIdentifier;
  public string? ProductDisplayName;
  public string? InstanceIdentifier;
  public string? ProductKind;
}
