/*
 * Update for the customer create settings of the Economic integration: customer group, payment
 * terms and VAT zone ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeEconomicCustomerCreateSettingsUpdate : IModelUpdateContract<EconomicIntegrationSettings>
    {
        public Optional<int> CustomerGroupId { get; set; }
        public Optional<int> PaymentTermsId { get; set; }
        public Optional<int> VatZoneId { get; set; }
    }
}
