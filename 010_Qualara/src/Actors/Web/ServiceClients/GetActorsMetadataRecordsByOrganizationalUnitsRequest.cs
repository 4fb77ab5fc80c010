/*
 * Request model for actors metadata records of several organizational units, given as a required
 * IList in OuIds.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsMetadataRecordsByOrganizationalUnitsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> OuIds { get; set; }
    }
}
