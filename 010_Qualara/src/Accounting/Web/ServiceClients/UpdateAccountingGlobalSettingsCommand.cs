/*
 * Command carrying two global flags on keeping creditor and debtor preferences at metadata level;
 * each is wrapped in Optional and neither is required.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;
using Newtonsoft.Json;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountingGlobalSettingsCommand : ICommand
{
    public Optional<bool> MaintainCreditorPreferencesOnMetadataLevel { get; set; }

    public Optional<bool> MaintainDebtorPreferencesOnMetadataLevel { get; set; }
}
