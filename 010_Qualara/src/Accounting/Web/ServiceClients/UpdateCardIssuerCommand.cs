/*
 * Command updating one card issuer by EntityId, answered with Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateCardIssuerCommand : ICommandWithResult<Unit>
{
    public required int EntityId { get; set; }

    /// <summary>
    /// Updates of mutable properties
    /// </summary>
    public List<IModelUpdateContract<CardIssuer>> ModelUpdates { get; set; }

  /// <summary>
  /// Seeds an empty update list, so a command built without ModelUpdates carries zero changes
  /// instead of null.
  /// </summary>
  public UpdateCardIssuerCommand() {
    ModelUpdates = new List<IModelUpdateContract<CardIssuer>>();
  }
}
