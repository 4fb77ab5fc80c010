/*
 * A labelled option of a given kind that holds either an int or a string value.
 */
namespace Qualara.Reports.Web.ServiceClients
{
	public class DynamicOption
	{
		public int? IntValue { get; set; }
		public DynamicOptionKind Kind { get; set; }
		public string Label { get; set; }
		public string StringValue { get; set; }
	}
}
