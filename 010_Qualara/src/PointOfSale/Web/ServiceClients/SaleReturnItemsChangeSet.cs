/*
 * Collects the changes to returned lines into three separate lists: edits, new lines and ids to
 * delete. Each list sits inside the contract's Optional type, and IReadOnlyList exposes no members
 * for adding or removing.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleReturnItemsChangeSet {
        public Optional<IReadOnlyList<ChangeSaleReturnItemModel>> ChangeModels { get; set; }
        public Optional<IReadOnlyList<CreateSaleReturnItemModel>> CreateModels { get; set; }
        public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }
    }
}
