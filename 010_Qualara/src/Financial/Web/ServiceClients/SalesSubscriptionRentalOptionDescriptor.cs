/*
 * Presents a rental option together with a descriptor of its product instance and the start date
 * of its subscription. Instance starts as null despite its non-nullable type, so it must be
 * assigned; SubscriptionStartAt is a non-nullable DateTime, unlike the nullable StartAt on
 * SalesSubscription.
 */
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes a rental option of a sales subscription.")]
public class SalesSubscriptionRentalOptionDescriptor
{
    [Description("""
    The id of the rental option.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    Descriptor for information about the product instance.
    """)]
    public InstanceDescriptor Instance
    {
        get;
        set;
    } = null!;
    [Description("""
    The id of the subscription.
    """)]
    public int SubscriptionId
    {
        get;
        set;
    }
    [Description("""
    The date from which the subscription while run (first run).
    """)]
    public DateTime SubscriptionStartAt
    {
        get;
        set;
    }
}
