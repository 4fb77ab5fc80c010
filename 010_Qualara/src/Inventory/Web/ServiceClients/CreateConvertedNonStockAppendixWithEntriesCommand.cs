/*
 * Creates one converted non-stock appendix with entries in an organizational unit, returning
 * CreateNonStockAppendixResult; entries and unit are required, while customer, supplier and
 * external reference are Optional, as in ConvertedNonStockAppendixModel.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateConvertedNonStockAppendixWithEntriesCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CreateNonStockAppendixResult>
    {
        public Qualara.Core.Contract.Api.Optional<int> CustomerActorId { get; set; }

        public Qualara.Core.Contract.Api.Optional<ExternalNonStockAppendixReferenceModel> ExternalReference { get; set; }

        public required IList<ConvertedNonStockEntryModel> NonStockEntryModels { get; set; }

        public required int OrganizationalUnitId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> SupplierActorId { get; set; }
    }
}
