/*
 * Result listing where financial products are used, each usage tagged with a usage kind; the
 * constructor starts the list empty rather than null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class FinancialProductUsagesResult
	{
		public IList<EntityUsage<FinancialProductUsageKind>> Usages { get; set; }

		public FinancialProductUsagesResult()
		{
			Usages = new List<EntityUsage<FinancialProductUsageKind>>();
		}
	}
}
