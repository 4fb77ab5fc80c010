/*
 * Discount source with a Kind. Each value is an Optional nullable decimal, so it can be unset,
 * null or a number.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CustomerSubscriptionDiscountSource
    {
        public Optional<decimal?> Amount { get; set; }

        public Optional<decimal?> FixedPrice { get; set; }

        public CustomerSubscriptionDiscountSourceKind Kind { get; set; }

        public Optional<decimal?> Percent { get; set; }
    }
}
