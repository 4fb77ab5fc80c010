/*
 * Command requesting a workstation's agent log from a given time, returning an AgentLogResult.
 */
using System;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RequestAgentLogCommand : ICommandWithResult<AgentLogResult>
{
	public required DateTimeOffset FromDate { get; set; }
	public required int WorkstationId { get; set; }
}
