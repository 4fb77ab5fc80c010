/*
 * Command returning an int result that asks for stock consumption recalculation for a required
 * accounting draft, scope and stock date range, with an optional invoice identifier.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class StartRecalculateStockConsumptionCommand : ICommandWithResult<int>
    {
        public required string AccountingDraftIdentifier { get; set; }

        public Optional<string> InvoiceIdentifier { get; set; }

        public required RecalculateStockConsumptionOperationScopeOption Scope { get; set; }

        /// <summary>
        /// Both stock date bounds are required; nothing here checks that the start comes before the
        /// end.
        /// </summary>
        public required DateTimeOffset StockDateFrom { get; set; }

        public required DateTimeOffset StockDateTo { get; set; }
    }
}
