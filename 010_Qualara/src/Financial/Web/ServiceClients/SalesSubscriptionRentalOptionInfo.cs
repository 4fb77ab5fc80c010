/*
 * Wraps a SalesSubscriptionRentalOption with two availability flags. Both flags default to false,
 * and Option starts as null despite its non-nullable type, so the object is only complete once
 * Option has been assigned.
 */
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides information about a sales subscription rental option.")]
public class SalesSubscriptionRentalOptionInfo
{
    [Description("""
    Defines whether the rental option is available to be used or has been used by a product instance.
    """)]
    public bool IsAvailable
    {
        get;
        set;
    }
    [Description("""
    Defines whether the rental option has to be used; true for not optional options.
    """)]
    public bool IsUsed
    {
        get;
        set;
    }
    [Description("""
    The rental option.
    """)]
    public SalesSubscriptionRentalOption Option
    {
        get;
        set;
    } = null!;
}
