/*
 * Request for creating a shipping method, with an int result. The compiler requires Code,
 * DisplayName, HasDeliveryPointSelection and SystemName in every object initializer.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CreateShippingMethodCommand : ICommandWithResult<int>
    {
        public required string Code { get; set; }

        public required string DisplayName { get; set; }

        public required bool HasDeliveryPointSelection { get; set; }

        public List<IModelUpdateContract<ShippingMethod>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        public CreateShippingMethodCommand()
        {
            // ModelUpdates starts empty, so callers can append updates without a null check.
            ModelUpdates = new List<IModelUpdateContract<ShippingMethod>>();
        }
    }
}
