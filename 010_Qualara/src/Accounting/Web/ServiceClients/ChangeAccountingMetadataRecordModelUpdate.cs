/*
 * Update for an accounting metadata record: its display name and whether each of the three
 * external integrations is supported, with every field wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeAccountingMetadataRecordModelUpdate : IModelUpdateContract<AccountingMetadataRecord>
	{
		public Optional<string> DisplayName { get; set; }
		public Optional<bool> IsBCMicrosoftCloudIntegrationSupported { get; set; }
		public Optional<bool> IsEconomicIntegrationSupported { get; set; }
        public Optional<bool> IsInventioItIntegrationSupported { get; set; }
    }
}
