/*
 * Result of creating a tag: an outcome kind and the new tag's id.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateTagResult
	{
		public CreateTagResultKind Result { get; set; }
		public int TagId { get; set; }
	}
}
