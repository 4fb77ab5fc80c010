/*
 * Command naming a recurring appendix template by id, together with a required display name
 * string.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CopyRecurringAppendixTemplateCommand : ICommand
    {
        public required string DisplayName { get; set; }
        public required int RecurringAppendixTemplateId { get; set; }
    }
}
