// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the customer named by ActorId from a discount.
/// </summary>
public class RemoveCustomerFromDiscountModelUpdate : IModelUpdateContract<Discount>
{
    public required int ActorId { get; set; }
}
