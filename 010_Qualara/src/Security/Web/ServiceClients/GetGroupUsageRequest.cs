/*
 * Asks for the usage of one group, named by its required GroupId.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetGroupUsageRequest : IRequest
{
	public required int GroupId { get; set; }	
}
