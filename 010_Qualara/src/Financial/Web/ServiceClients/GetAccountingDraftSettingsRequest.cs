/*
 * Request for the settings of the accounting draft with the given id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetAccountingDraftSettingsRequest : IRequest
	{
		public required int AccountingDraftId { get; set; }
	}
}
