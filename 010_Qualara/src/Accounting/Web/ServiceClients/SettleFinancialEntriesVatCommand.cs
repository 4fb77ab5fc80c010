/*
 * Settles financial entries' VAT for the period picked by a required period kind and year; its
 * reply type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class SettleFinancialEntriesVatCommand : ICommandWithResult<Unit>
{
    public required SettleVatPeriodKind PeriodKind { get; set; }
    public required int Year { get; set; }
}
