/*
 * Request for the states of subscription run requisitions, given by a required id list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRunSubscriptionsRequisitionsStatesRequest : IRequest
	{
		public required IList<int> RequisitionIds { get; set; }
	}
}
