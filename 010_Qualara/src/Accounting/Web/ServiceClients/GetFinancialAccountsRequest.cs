/*
 * Request whose id list, metadata record id and organizational unit id are all Optional, so an
 * object initializer may set none of them.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountsRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<int> MetadataRecordId { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
