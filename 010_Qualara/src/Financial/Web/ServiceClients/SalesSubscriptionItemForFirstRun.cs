/*
 * Has the same fields as SalesSubscriptionItem but is a separate type, used for the subscription's
 * ItemsForFirstRun list instead of Items. Because these are two classes, a field added to one must
 * be added to the other by hand if they are to stay alike. Quantity is decimal and InstanceId and
 * VariantId are nullable, as in the regular item.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes items of a sales subscription just for the first run.")]
[DebuggerDisplay("SalesSubscriptionItemForFirstRun Id={Id}")]
public class SalesSubscriptionItemForFirstRun
{
    [Description("""
    The display name of the item.
    """)]
    public string? DisplayName
    {
        get;
        set;
    }
    /// <summary>
    /// A plain int, so an item whose id is never assigned holds zero.
    /// </summary>
    [Description("""
    The identifier of the item.
    """)]
    public int Id
    {
        get;
        set;
    }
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
