using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the deleteMediaItems operation.</summary>
public class DeleteMediaItemsCommand : ICommandWithResult<IList<MediaItemDeleteResult>>, ICommand
{
  /// <summary> Get or set the EntitiesIds.</summary>
  public required List<int> EntitiesIds { get; set; }
}
