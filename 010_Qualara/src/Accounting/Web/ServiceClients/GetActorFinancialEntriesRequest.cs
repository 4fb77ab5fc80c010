/*
 * Request for an actor's financial entries, with an optional entry kind, an optional invoice
 * identifier string filter and an optional organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorFinancialEntriesRequest : IRequest
{
    public required int ActorId { get; set; }

    public Optional<EntryKind> EntryKind { get; set; }

    public Optional<StringFilter> InvoiceIdentifierFilter { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
