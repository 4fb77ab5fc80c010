/*
 * Command that books worklogs given by id; the result lists KeyedResult entries, each keyed by an
 * int and holding a BookTaskWorklogResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class BookTaskWorklogResult
    {
        public BookTaskWorklogResultKind Kind { get; set; }
    }

    public class BookTaskWorklogsCommand : ICommandWithResult<IList<KeyedResult<int, BookTaskWorklogResult>>>
    {
        public required IList<int> WorklogIds { get; set; }
    }
}
