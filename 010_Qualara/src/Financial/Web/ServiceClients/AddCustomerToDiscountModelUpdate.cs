/*
 * Discount update carrying one required actor id, the same shape as
 * AddSupplierToDiscountModelUpdate.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddCustomerToDiscountModelUpdate: IModelUpdateContract<Discount>
    {
        public required int ActorId { get; set; }
    }
}
