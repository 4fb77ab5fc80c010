/*
 * Command that creates an exchange rate for a currency id, with a decimal Rate and a required
 * FromDate, and returns an int. ToDate is Optional, so a command can omit it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateExchangeRateCommand : ICommandWithResult<int>
    {
        public required int CurrencyId { get; set; }
        public required DateTimeOffset FromDate { get; set; }
        public List<IModelUpdateContract<ExchangeRate>> ModelUpdates { get; set; }
        /// <summary>
        /// The type enforces no range, so zero or negative rates can be assigned.
        /// </summary>
        public required decimal Rate { get; set; }
        public Optional<DateTimeOffset> ToDate { get; set; }

        public CreateExchangeRateCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ExchangeRate>>();
        }
    }
}
