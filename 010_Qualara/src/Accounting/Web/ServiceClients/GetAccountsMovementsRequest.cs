/*
 * Request for account movements within one draft. AllAccounts and GroupByActors have no default
 * and must be set explicitly, while appendix numbers form an optional filter.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountsMovementsRequest : IRequest
{
    public required bool AllAccounts { get; set; }

    public Optional<IReadOnlyList<int>> AppendixNumbers { get; set; }

    public required int DraftId { get; set; }

    public required bool GroupByActors { get; set; }
}
