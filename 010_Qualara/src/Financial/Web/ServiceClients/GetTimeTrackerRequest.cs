/*
 * Request naming one time tracker by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTimeTrackerRequest : IRequest
{
	public required int Id { get; set; }
}
