/*
 * Registers an app installation under a subscription. AppInstallationId and SubscriptionPurchaseId
 * are required. App kind, device kind, subscription id and the flag to remove other devices are
 * Optional and may be left out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RegisterAppCommand : ICommand
    {
        public required string AppInstallationId { get; set; }
        public Optional<AppKind> AppKind { get; set; }
        public Optional<DeviceKind> DeviceKind { get; set; }
        public Optional<bool> RemoveOtherDevices { get; set; }
        public Optional<string> SubscriptionId { get; set; }
        public required string SubscriptionPurchaseId { get; set; }
    }
}
