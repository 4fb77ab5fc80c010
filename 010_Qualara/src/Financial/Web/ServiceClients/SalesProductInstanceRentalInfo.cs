/*
 * Holds the busy and rented date ranges of one product instance together with the customer
 * subscription and entity it is tied to. All four bounds are DateTimeOffset, so each keeps its
 * offset. The Busy pair and the Rented pair are separate fields, and nothing in this class ties
 * one range to the other.
 */
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes busy and rent times for a product instance, e.g. in a subscription.")]
public class SalesProductInstanceRentalInfo
{
    [Description("""
    Defines the calendar days for which the product instance is busy.
    """)]
    public DateTimeOffset BusyFrom
    {
        get;
        set;
    }
    [Description("""
    Defines the calendar days until the product instance is busy.
    """)]
    public DateTimeOffset BusyTo
    {
        get;
        set;
    }
    /// <summary>
    /// An int, not nullable, so an object where this is never assigned holds zero here.
    /// </summary>
    [Description("""
    The id of the entity, usually a CustomerSubscriptionIdentifier.
    """)]
    public int CustomerSubscriptionIdentifier
    {
        get;
        set;
    }
    [Description("""
    The full identifier of the entity, derived from the calendar week and CustomerSeriesIdentifier.
    """)]
    public string EntityIdentifier { get; set; } = null!;
    [Description("""
    The kind of the relation.
    """)]
    public InstanceRentalRelationKind Kind
    {
        get;
        set;
    }
    [Description("""
    The id of the actual product instance.
    """)]
    public int ProductInstanceId
    {
        get;
        set;
    }
    [Description("""
    Defines the calendar days for which the product variant is actually rented, including the delivering days.
    """)]
    public DateTimeOffset RentedFrom
    {
        get;
        set;
    }
    [Description("""
    Defines the calendar days until the product variant is actually rented.
    """)]
    public DateTimeOffset RentedTo
    {
        get;
        set;
    }
    [Description("""
    The actual display name of the subscription.
    """)]
    public string? SubscriptionName
    {
        get;
        set;
    }
}
