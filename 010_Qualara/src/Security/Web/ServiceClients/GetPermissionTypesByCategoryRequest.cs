/*
 * Asks for the permission types of the category named by CategorySystemName.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

public class GetPermissionTypesByCategoryRequest : IRequest
{
		public required string CategorySystemName { get; set; }
}
