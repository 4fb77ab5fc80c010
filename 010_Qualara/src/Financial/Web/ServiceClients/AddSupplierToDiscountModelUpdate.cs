/*
 * Discount update carrying one required actor id, matching AddCustomerToDiscountModelUpdate.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSupplierToDiscountModelUpdate : IModelUpdateContract<Discount>
    {
        public required int ActorId { get; set; }
    }
}
