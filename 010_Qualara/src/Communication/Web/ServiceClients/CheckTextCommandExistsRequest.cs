/*
 * Request checking whether a text command with the given headline exists.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CheckTextCommandExistsRequest : IRequest
{
	public required string Headline { get; set; }
}
