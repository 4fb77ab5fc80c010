/*
 * Asks for user permissions on the listed entities for the listed permission types. Both lists are
 * required.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

using System.Collections.Generic;

public class GetUsersPermissionsRequest : IRequest
{
		public required IList<EntityReference> EntityReferences { get; set; }

		public required IList<string> PermissionTypeSystemNames { get; set; }
}
