/*
 * Paged query for restock product information with Optional identifier pattern, name pattern,
 * stock unit and supplier filters. Count and Offset are required, and IncludeOverallEntryCount
 * stays null unless set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRestockProductInfosForPurchasePageRequest : IRequest, IGetEntryPageRequestBase
	{

		#region Source Related

		public Optional<string> ProductIdentifierSearchPattern { get; set; }
		public Optional<string> ProductNameSearchPattern { get; set; }
		public Optional<int> StockOrganizationalUnitId { get; set; }
		public Optional<int> SupplierId { get; set; }

		#endregion

		#region Result Related

		public required int Count { get; set; }
		public bool? IncludeOverallEntryCount { get; set; }
		public required int Offset { get; set; }

		#endregion

	}
}
