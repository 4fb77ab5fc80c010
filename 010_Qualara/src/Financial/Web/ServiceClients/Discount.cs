/*
 * Describes a discount rule as exchanged with the service: how much it takes off and how that is
 * calculated, its validity window, its order, and which customers, customer categories, products,
 * product categories, search tags, suppliers and communication workflow types it targets or
 * excludes. The constructor gives every collection an empty list, so a freshly built discount can
 * be filled or enumerated without null checks.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The debugger shows each instance by its Id and SystemName instead of the bare type name.
/// </summary>
[DebuggerDisplay("Discount Id={Id} SystemName={SystemName}")]
public class Discount
{
    public int? ActorGroupId { get; set; }
    public PercentOrFixed Amount { get; set; }
    public CalculationKind CalculationKind { get; set; }
    public IList<DiscountCommunicationWorkflowType> CommunicationWorkflowTypes { get; set; }
    public IList<DiscountCustomerCategory> CustomerCategories { get; set; }
    public IList<DiscountCustomer> Customers { get; set; }
    public string DisplayName { get; set; }
    public IList<ExcludedDiscountProductCategory> ExcludedProductCategories { get; set; }
    public IList<ExcludedDiscountProduct> ExcludedProducts { get; set; }
    /// <summary>
    /// FromDate and ToDate are nullable, so either side of the validity window can be left without
    /// a value.
    /// </summary>
    public DateTimeOffset? FromDate { get; set; }
    public int Id { get; set; }
    public bool IsAlwaysApplicable { get; set; }
    public bool IsApplicableForIntervalPrice { get; set; }
    public bool IsManual { get; set; }
    public DiscountKind Kind { get; set; }
    public Level Level { get; set; }
    public IList<LevelRelation> LevelRelations { get; set; }
    public int Order { get; set; }
    public int? PaymentQuantity { get; set; }
    public IList<DiscountProductCategory> ProductCategories { get; set; }
    public IList<DiscountProduct> Products { get; set; }
    public int? QuantityCondition { get; set; }
    public IList<DiscountSearchTag> SearchTags { get; set; }
    public IList<DiscountSupplier> Suppliers { get; set; }
    public string SystemName { get; set; }
    public DateTimeOffset? ToDate { get; set; }

    /// <summary>
    /// Creates all ten collection properties as empty lists; their setters can still replace them
    /// afterwards, including with null.
    /// </summary>
    public Discount()
    {
        CommunicationWorkflowTypes = new List<DiscountCommunicationWorkflowType>();
        CustomerCategories = new List<DiscountCustomerCategory>();
        Customers = new List<DiscountCustomer>();
        ExcludedProductCategories = new List<ExcludedDiscountProductCategory>();
        ExcludedProducts = new List<ExcludedDiscountProduct>();
        LevelRelations = new List<LevelRelation>();
        ProductCategories = new List<DiscountProductCategory>();
        Products = new List<DiscountProduct>();
        SearchTags = new List<DiscountSearchTag>();
        Suppliers = new List<DiscountSupplier>();
    }
}
