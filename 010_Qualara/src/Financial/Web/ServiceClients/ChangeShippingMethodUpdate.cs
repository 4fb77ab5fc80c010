/*
 * Updates the code, display name, system name and delivery-point-selection flag of a
 * ShippingMethod; all four are Optional and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeShippingMethodUpdate : IModelUpdateContract<ShippingMethod> {
        public Optional<string> Code { get; set; }
        public Optional<string> DisplayName { get; set; }
        public Optional<bool> HasDeliveryPointSelection { get; set; }

        public Optional<string> SystemName { get; set; }
    }
}
