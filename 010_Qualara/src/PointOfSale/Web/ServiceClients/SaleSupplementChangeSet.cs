/*
 * Collects supplement changes into separate edit, create and delete-id lists. Each list is wrapped
 * in the contract's Optional type and is read-only to the receiver.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleSupplementChangeSet {
        public Optional<IReadOnlyList<ChangeSaleSupplementModel>> ChangeModels { get; set; }
        public Optional<IReadOnlyList<CreateSaleSupplementModel>> CreateModels { get; set; }
        public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }
    }
}
