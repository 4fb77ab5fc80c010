/*
 * Request naming one organization unit by a required int id, with no other fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialSetupByOrganizationUnitRequest : IRequest
    {
        public required int OrganizationUnitId { get; set; }
    }
}
