/*
 * Request with a required list of account numbers plus Optional metadata record and organizational
 * unit ids; an empty list is not rejected here.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountsByNumbersRequest : IRequest
    {
        public required IList<int> Numbers { get; set; }

        public Optional<int> MetadataRecordId { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
