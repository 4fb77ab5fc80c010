/*
 * Pages non-stock entries with Offset and Count required, optionally limited to given appendix ids
 * and entry kinds. Kinds here is an IList, whereas the entry-info page request uses a List for its
 * kinds.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockEntryPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<IList<int>> AppendixIds { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<IList<NonStockEntryKind>> Kinds { get; set; }

        public required int Offset { get; set; }
    }
}
