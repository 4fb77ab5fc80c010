/*
 * Factor source with a Kind. Both factors are Optional nullable decimals: unset, null or a number.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionFactorSource
{
    public CustomerSubscriptionFactorSourceKind Kind { get; set; }

    public Optional<decimal?> PriceFactor { get; set; }

    public Optional<decimal?> QuantityFactor { get; set; }
}
