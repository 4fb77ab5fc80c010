/*
 * Update to an exchange rate's period; the end date's nullable inner type lets it be cleared to
 * null.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeExchangeRatePeriodModelUpdate : IModelUpdateContract<ExchangeRate>
	{
		public Optional<DateTimeOffset> FromDate { get; set; }

        public Optional<DateTimeOffset?> ToDate { get; set; }
    }
}
