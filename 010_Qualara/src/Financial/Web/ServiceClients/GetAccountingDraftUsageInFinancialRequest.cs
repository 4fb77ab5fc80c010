/*
 * Request for where an accounting draft, given by id and identifier, is used.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetAccountingDraftUsageInFinancialRequest : IRequest
	{
		public required int DraftId { get; set; }

		public required string Identifier { get; set; }
	}
}
