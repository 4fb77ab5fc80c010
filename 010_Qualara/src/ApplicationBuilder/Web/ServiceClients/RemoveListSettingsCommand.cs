/*
 * Removes one ListSettings, chosen by the required ListSettingsId.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveListSettingsCommand : ICommand
    {
        public required int ListSettingsId { get; set; }
    }
}
