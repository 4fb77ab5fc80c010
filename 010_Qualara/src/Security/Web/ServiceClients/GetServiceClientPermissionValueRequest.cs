/*
 * Asks for the permission value of the service named by ServiceName.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetServiceClientPermissionValueRequest : IRequest
{
		public required string ServiceName { get; set; }
}
