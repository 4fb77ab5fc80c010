/*
 * Request for subscription run requisitions, given by a required list of requisition ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRunSubscriptionsRequisitionsRequest : IRequest
	{
		public required IList<int> RequisitionIds { get; set; }
	}
}
