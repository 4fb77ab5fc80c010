/*
 * Asks for permission types, optionally narrowed to a list of entity type system names.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetPermissionTypesRequest : IRequest 
{
	public Optional<IList<string>> EntityTypeSystemNames { get; set; }
}
