using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>Creates draft postings for all recurring appendix templates whose due occurrences have not yet been created.</summary>
public class RunDueRecurringAppendicesCommand : ICommand
{
}
