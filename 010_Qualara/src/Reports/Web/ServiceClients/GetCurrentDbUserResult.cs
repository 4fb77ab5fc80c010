/*
 * Schema name of the current database user, plus a user name that may be null.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class GetCurrentDbUserResult
	{
		public string SchemaName { get; set; }
		public string? UserName { get; set; }
	}
}
