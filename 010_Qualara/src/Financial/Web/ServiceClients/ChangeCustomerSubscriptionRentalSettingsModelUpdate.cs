/*
 * A second update contract for CustomerSubscription, carrying only the flags that block the day
 * before and the day after.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeCustomerSubscriptionRentalSettingsModelUpdate : IModelUpdateContract<CustomerSubscription>
{
    public Optional<bool> ShouldBlockDayAfter { get; set; }
    public Optional<bool> ShouldBlockDayBefore { get; set; }
}
