/*
 * Carries a single required CurrencyInfo as an update declared for SalesOrderQuote.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeSalesOrderQuoteCurrencyModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public required CurrencyInfo Currency { get; set; }

    }
}
