/*
 * Request for one bank account setup by its id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBankAccountSetupRequest : IRequest
	{
		public required int Id { get; set; }
	}
}
