/*
 * Command to perform internal settlements of appendices for the listed actor ids; the list is
 * required and the result is Unit.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformAppendixInternalSettlementsCommand :
        ICommandWithResult<Core.Contract.Api.Response.Result.Unit>,
        IRequest
    {
        public required List<int> ActorIds { get; set; }
    }
}
