/*
 * Asks which users hold the listed permission types on the listed entities, each given with its
 * unit. Both lists are required.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

using System.Collections.Generic;

public class GetUsersWithPermissionsRequest : IRequest
{
		public required IList<EntityReferenceWithUnit> EntitiesWithUnits { get; set; }

		public required IList<string> PermissionTypeSystemNames { get; set; }
}
