/*
 * Update for the supplier create settings of the Economic integration: payment terms, supplier
 * group and VAT zone ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeEconomicSupplierCreateSettingsUpdate : IModelUpdateContract<EconomicIntegrationSettings>
    {
        public Optional<int> PaymentTermsId { get; set; }
        public Optional<int> SupplierGroupId { get; set; }
        public Optional<int> VatZoneId { get; set; }
    }
}
