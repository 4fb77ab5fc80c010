/*
 * No-result command carrying an entity id and the required model updates for its ListSettings.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateListSettingsCommand : ICommand
  {
    public required int EntityId { set; get; }
    public required IList<IModelUpdateContract<ListSettings>> ModelUpdates { set; get; }
  }
