/*
 * Update that sets an exchange rate's required decimal rate.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeExchangeRateRateModelUpdate : IModelUpdateContract<ExchangeRate>
	{
		public required decimal Rate { get; set; }
	}
}
