namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Id of the Seldatix login option to fetch.
/// </summary>
public class GetSeldatixLoginOptionRequest : IRequest
{
	public required int Id { get; set; }
}
