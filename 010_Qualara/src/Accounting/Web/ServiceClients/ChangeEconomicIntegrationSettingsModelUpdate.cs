/*
 * Update for Economic integration settings: the agreement grant token, which can be set to null,
 * and two transfer switches for actors and for organizational units as departments.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class ChangeEconomicIntegrationSettingsModelUpdate : IModelUpdateContract<EconomicIntegrationSettings>
    {
        public Optional<string?> AgreementGrantToken { get; set; }
        public Optional<bool> TransferActorsData { get; set; }
        public Optional<bool> TransferOrganizationalUnitsAsDepartments { get; set; }
    }
}
