/*
 * A plain data holder for a postal district, and the debugger view shows only its Id.
 */
using System.Diagnostics;

namespace Qualara.Catalogs.Web.ServiceClients
{
	[DebuggerDisplay("PostalDistrict Id={Id}")]
	public class PostalDistrict
	{
		public string DisplayName { get; set; }
		public int Id { get; set; }
		public string PostalCode { get; set; }
	}
}
