/*
 * Request keyed by a required BatchId Guid, with an Optional-wrapped
 * BackgroundWorkerRequisitionState in State that may be omitted.
 */
using System;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSendProductInstanceMessageRequisitionsRequest : IRequest
{
  public required Guid BatchId { get; set; }
  public Optional<BackgroundWorkerRequisitionState> State { get; set; }
}
