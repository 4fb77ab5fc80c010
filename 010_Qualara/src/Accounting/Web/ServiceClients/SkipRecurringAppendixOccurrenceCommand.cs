/*
 * Names, by a required id, the recurring appendix template whose occurrence is skipped.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SkipRecurringAppendixOccurrenceCommand : ICommand
{
    public required int RecurringAppendixTemplateId { get; set; }
}
