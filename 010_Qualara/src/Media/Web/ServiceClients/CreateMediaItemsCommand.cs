using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Command for the createMediaItems operation.</summary>
public class CreateMediaItemsCommand : ICommandWithResult<IList<int>>
{
  /// <summary> Get or set the MediaItemParameters.</summary>
  public required IList<CreateMediaItemParameters> CreateMediaItemParameters
  {
    // Required list; each entry describes one item, and the result is an IList of ids.
    get;
    set;
  }
}
