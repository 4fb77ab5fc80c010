/*
 * Update contract for a CustomerSubscription covering subscription id, subject, period start and
 * end, the full-period flag, the related instance, and a discount and factor given as Source
 * types. Nullable inner types let most of these carry null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeCustomerSubscriptionModelUpdate : IModelUpdateContract<CustomerSubscription>
{
    public Optional<CustomerSubscriptionDiscountSource?> Discount { get; set; }
    public Optional<DateTime?> EndAt { get; set; }
    public Optional<CustomerSubscriptionFactorSource?> Factor { get; set; }
    public Optional<int?> RegardingInstanceId { get; set; }
    public Optional<bool> ShouldRunFullPeriod { get; set; }
    public Optional<DateTime?> StartPeriod { get; set; }
    public Optional<string?> Subject { get; set; }
    public Optional<int> SubscriptionId { get; set; }
}
