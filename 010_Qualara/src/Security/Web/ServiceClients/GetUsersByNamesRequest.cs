/*
 * Asks for the users that match a required list of user names.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api.Requests;

using System.Collections.Generic;

public class GetUsersByNamesRequest : IRequest 
{
	public required IList<string> UserNames { get; set; }
}
