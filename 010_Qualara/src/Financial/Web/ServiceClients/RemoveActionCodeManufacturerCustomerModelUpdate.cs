// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes a manufacturer customer from an action code, typed as a model update for ActionCode.
/// </summary>
public class RemoveActionCodeManufacturerCustomerModelUpdate : IModelUpdateContract<ActionCode>
{
    public required int ManufacturerActorId { get; set; }
}
