/*
 * Represents a product instance offered as a rental option of a sales subscription, with its sort
 * order, the instance's display name and an optional deactivation trace. The owning subscription
 * appears both as the nullable Subscription object and the non-nullable SubscriptionId, so the id
 * is present even when the object is null.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes a rental option of a subscription run.")]
[DebuggerDisplay("SalesSubscriptionRentalOption Id={Id}")]
public class SalesSubscriptionRentalOption
{
    [Description("""
    Defines the deactivated info if the entry was deactivated.
    """)]
    public NullableTraceInfo? DeactivatedInfo
    {
        get;
        set;
    }
    [Description("""
    The id of the rental option.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    The display name of the product instance.
    """)]
    public string? InstanceDisplayName
    {
        get;
        set;
    }
    [Description("""
    The id of the product instance.
    """)]
    public int InstanceId
    {
        get;
        set;
    }
    /// <summary>
    /// An int with no uniqueness enforced here.
    /// </summary>
    [Description("""
    The sort order of the rental option within the subscription.
    """)]
    public int Order
    {
        get;
        set;
    }
    [Description("""
    The subscription.
    """)]
    public SalesSubscription? Subscription
    {
        get;
        set;
    }
    [Description("""
    The id of the subscription.
    """)]
    public int SubscriptionId
    {
        get;
        set;
    }
}
