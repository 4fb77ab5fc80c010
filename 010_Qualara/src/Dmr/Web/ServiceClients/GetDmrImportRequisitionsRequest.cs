/*
 * Requests a page of Dmr import requisitions by offset and count, with optional sort rules and an
 * optional flag for the overall entry count.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Dmr.Web.ServiceClients
{
    public class GetDmrImportRequisitionsRequest : IRequest, IGetEntryPageRequestBase
    {
        #region Constructors

        public GetDmrImportRequisitionsRequest()
        {
            // Starts as an empty list, never null, so sort rules can be added directly without a
            // null check.
            SortInfo = [];
        }

        #endregion

        #region Properties

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public IList<DmrImportOperationSortInfo> SortInfo { get; set; }

        #endregion
    }
}
