/*
 * Request with a required metadata record id and a required Range of non-nullable DateTimeOffset,
 * unlike the nullable ranges in other requests.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountSafTInfosRequest : IRequest
    {
        public required int MetadataRecordId { get; set; }

        public required Range<DateTimeOffset> DateRange { get; set; }
    }
}
