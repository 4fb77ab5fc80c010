/*
 * IRequest type with one optional organizational unit id that callers may leave out of the
 * initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetCurrentActorsMetadataRecordRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
