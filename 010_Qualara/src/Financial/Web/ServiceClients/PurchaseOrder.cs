/*
 * Represents a purchase order: supplier, optional other payer, operator, address and contact data,
 * and currency. It carries separate states for the order, its deliveries and its invoicing. It
 * also holds its lines and its charges or discounts; TotalAmount is stored as given and is not
 * summed from the lines here.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseOrder Id={Id}")]
public class PurchaseOrder {
   public AddressDescriptor Address { get; set; }
   public ModificationInfo CreatedInfo { get; set; }
   public CurrencyInfo Currency { get; set; }
   public PurchaseOrderDeliveryState DeliveryState { get; set; }
   public string? Email { get; set; }
   public int Id { get; set; }
   /// <summary>
   /// The text Identifier sits beside NumericIdentifier; nothing here derives one from the other.
   /// </summary>
   public string Identifier { get; set; }
   public PurchaseOrderInvoiceState InvoiceState { get; set; }
   public bool IsStockUsed { get; set; }
   public IList<PurchaseLoadingOrDiscount> LoadingOrDiscounts { get; set; }
   public int NumericIdentifier { get; set; }
   public OperatorDescriptor Operator { get; set; }
   public DateTimeOffset? OrderedDate { get; set; }
   public int OrganizationalUnitId { get; set; }
   public ActorDescriptor? OtherPayer { get; set; }
   public string PhoneNumber { get; set; }
   public IList<PurchaseOrderItem> PurchaseOrderItems { get; set; }
   public PurchaseOrderState State { get; set; }
   public string Subject { get; set; }
   public ActorDescriptor Supplier { get; set; }
   public string SupplierReference { get; set; }
   public decimal TotalAmount { get; set; }
   public Guid UniqueId { get; set; }
   public ModificationInfo? UpdatedInfo { get; set; }

   /// <summary>
   /// Starts both child lists empty so lines and charges can be added at once; all other references
   /// stay null until set.
   /// </summary>
   public PurchaseOrder(){
      LoadingOrDiscounts = new List<PurchaseLoadingOrDiscount>();
      PurchaseOrderItems = new List<PurchaseOrderItem>();
   }
}
