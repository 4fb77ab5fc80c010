/*
 * Request for bank account setups, with optional id lists to include and to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBankAccountSetupsRequest : IRequest
	{
		public Optional<IList<int>> Ids { get; set; }

		public Optional<IList<int>> IdsToExclude { get; set; }

		public GetBankAccountSetupsRequest()
		{
		}
	}
}
