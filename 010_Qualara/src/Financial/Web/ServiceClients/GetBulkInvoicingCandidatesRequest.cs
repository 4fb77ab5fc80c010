/*
 * Request for bulk invoicing candidates, optionally narrowed to one customer actor or
 * organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBulkInvoicingCandidatesRequest : IRequest
	{
		public Optional<int> CustomerActorId { get; set; }

		public Optional<int> OrganizationalUnitId { get; set; }
	}
}
