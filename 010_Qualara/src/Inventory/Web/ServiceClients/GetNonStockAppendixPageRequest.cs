/*
 * Pages non-stock appendices with Offset and Count required, optionally filtered by appendix
 * sources or by ids. AppendixSources takes a concrete List, whereas Ids takes an IList.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockAppendixPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<List<InventoryAppendixSourceModel>> AppendixSources { get; set; }

        public required int Count { get; set; }

        public Optional<IList<int>> Ids { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }
    }
}
