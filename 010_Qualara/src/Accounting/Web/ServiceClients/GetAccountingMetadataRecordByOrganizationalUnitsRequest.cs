/*
 * Request for the metadata records of several organizational units, given as a required Id list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordByOrganizationalUnitsRequest : IRequest
{
    public required IList<int> OrganizationalUnitIds { get; set; }
}
