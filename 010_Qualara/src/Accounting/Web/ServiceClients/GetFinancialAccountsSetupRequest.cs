/*
 * Request with a required list of organizational unit ids; the required keyword only forces
 * assignment, not a non-empty list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountsSetupRequest : IRequest
    {
        public required IList<int> OrganizationalUnitIds { get; set; }
    }
}
