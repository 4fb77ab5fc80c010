/*
 * Carries a required integer actor id as an update contract for the Discount model.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSupplierFromDiscountModelUpdate : IModelUpdateContract<Discount>
{
    public required int ActorId { get; set; }
}
