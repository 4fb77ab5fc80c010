using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the deleteMediaItem operation.</summary>
public class DeleteMediaItemCommand : ICommandWithResult<Unit>, ICommand
{
  /// <summary> Get or set the EntityId.</summary>
  public required int EntityId { get; set; }
}
