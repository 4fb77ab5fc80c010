/*
 * No-result command pairing a tenant's entity id with its required model updates.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateTenantCommand : ICommand
  {
    public required int EntityId { set; get; }
    public required IList<IModelUpdateContract<Tenant>> ModelUpdates { set; get; }
  }
