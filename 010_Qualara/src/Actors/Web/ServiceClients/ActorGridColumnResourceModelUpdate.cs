using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Describes the culture-specific part of ActorGridColumn model creation or update.
/// </summary>
public class ActorGridColumnResourceModelUpdate : IModelUpdateContract<ActorGridColumn>
{
  /// <summary>
  /// Both members are required: each update names its culture and the display name for it.
  /// </summary>
  public required string CultureName { get; set; }
  public required string DisplayName { get; set; }
}
