/*
 * Runs one recurring appendix template, named by a required id. The financial date, the occurrence
 * date and the two confirmation flags, one for closed periods and one for running again, are each
 * Optional.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RunRecurringAppendixCommand : ICommand
{
    public Optional<DateTimeOffset> FinancialDate { get; set; }
    public Optional<bool> IsClosedPeriodConfirmed { get; set; }
    public Optional<bool> IsRunAgainConfirmed { get; set; }
    public Optional<DateTimeOffset> OccurrenceDate { get; set; }
    public required int RecurringAppendixTemplateId { get; set; }
}
