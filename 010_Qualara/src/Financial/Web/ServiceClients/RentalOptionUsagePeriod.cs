/*
 * Holds a From date, a nullable To date and an Optional subscription id to exclude.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class RentalOptionUsagePeriod
{
    public Optional<int> CustomerSubscriptionIdToExclude { get; set; }
    public DateTime From { get; set; }
    public DateTime? To { get; set; }
}
