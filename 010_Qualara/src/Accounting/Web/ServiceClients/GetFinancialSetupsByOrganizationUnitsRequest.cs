/*
 * Request with a required concrete List of organization unit ids, rather than the IList used by
 * similar requests.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialSetupsByOrganizationUnitsRequest : IRequest
    {
        public required List<int> OrganizationUnitIds { get; set; }
    }
}
