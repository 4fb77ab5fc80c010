/*
 * Request keyed by one required entry Id, with no other fields.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAiiaEntryCreatedAppendixRequest : IRequest
{
    public required int EntryId { get; set; }
}
