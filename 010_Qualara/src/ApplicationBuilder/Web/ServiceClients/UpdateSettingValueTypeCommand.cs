/*
 * No-result command pairing an entity id with required model updates for that SettingValueType.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateSettingValueTypeCommand : ICommand
  {
    public required int EntityId { set; get; }
    public required IList<IModelUpdateContract<SettingValueType>> ModelUpdates { set; get; }
  }
