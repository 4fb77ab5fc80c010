/*
 * Request with a required list of appendix numbers and a required metadata record id; both must be
 * set in an object initializer.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFirstPdfAttachmentInfosByAppendixNumbersRequest : IRequest
    {
        public required IList<int> AppendixNumbers { get; set; }
        public required int MetadataRecordId { get; set; }
    }
}
