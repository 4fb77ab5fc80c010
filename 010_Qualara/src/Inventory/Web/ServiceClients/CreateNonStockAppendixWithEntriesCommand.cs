/*
 * Creates a non-stock appendix in a required organizational unit from three Optional entry lists
 * for bundle products, claims and non-stock products, plus Optional customer, supplier and
 * external reference; it shares CreateNonStockAppendixResult with the converted-appendix command.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateNonStockAppendixWithEntriesCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CreateNonStockAppendixResult>
    {
        public Qualara.Core.Contract.Api.Optional<IList<BundleProductNonStockEntryModel>> BundleProductModels { get; set; }

        public Qualara.Core.Contract.Api.Optional<IList<ClaimNonStockEntryModel>> ClaimModels { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> CustomerActorId { get; set; }

        public Qualara.Core.Contract.Api.Optional<ExternalNonStockAppendixReferenceModel> ExternalReference { get; set; }

        public Qualara.Core.Contract.Api.Optional<IList<NonStockProductNonStockEntryModel>> NonStockProductModels { get; set; }

        public required int OrganizationalUnitId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> SupplierActorId { get; set; }
    }
}
