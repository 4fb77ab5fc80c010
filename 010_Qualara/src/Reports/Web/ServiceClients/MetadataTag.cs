/*
 * Tag metadata: system name, parent name, an order number and localized resources.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Reports.Web.ServiceClients
{
	public class MetadataTag
	{
		public int Order { get; set; }
		public string ParentName { get; set; }
		public ResourceCollection<TagResource> Resources { get; set; }
		public string SystemName { get; set; }
	}
}
