/*
 * Describes one product line of a sales subscription: which product, optional variant and optional
 * instance, how many, its sort position and owning subscription. Quantity is decimal, so
 * fractional amounts such as 2.5 fit. Order is a plain int with no uniqueness enforced here, so
 * two items can share a position.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes items of a sales subscription.")]
[DebuggerDisplay("SalesSubscriptionItem Id={Id}")]
public class SalesSubscriptionItem
{
    [Description("""
    The display name of the item.
    """)]
    public string? DisplayName
    {
        get;
        set;
    }
    [Description("""
    The identifier of the item.
    """)]
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// InstanceId and VariantId are independent nullable ids, while ProductId is a non-nullable int
    /// that is always present.
    /// </summary>
    [Description("""
    The id of the product instance associated with the item, or null if none is associated.
    """)]
    public int? InstanceId
    {
        get;
        set;
    }
    [Description("""
    Defines the sort order of the item.
    """)]
    public int Order
    {
        get;
        set;
    }
    [Description("""
    The id of the product with which the item should be associated.
    """)]
    public int ProductId
    {
        get;
        set;
    }
    [Description("""
    The quantity of the product to be added.
    """)]
    public decimal Quantity
    {
        get;
        set;
    }
    [Description("""
    The id of the subscription to which the item belongs to.
    """)]
    public int SubscriptionId
    {
        get;
        set;
    }
    [Description("""
    The id of the product variant with which the item should be associated, or null if the product is not a product group.
    """)]
    public int? VariantId
    {
        get;
        set;
    }
}
