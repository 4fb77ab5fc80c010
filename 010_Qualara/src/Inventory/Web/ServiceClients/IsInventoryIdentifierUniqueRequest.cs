/*
 * Uniqueness check for an inventory identifier, with the required Identifier (not Pattern) plus
 * Optional barcode, instance, product and variant id lists to exclude and an Optional uniqueness
 * level.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsInventoryIdentifierUniqueRequest : IRequest
    {
        public Optional<IList<int>> BarcodeIdsToExclude { get; set; }
        public required string Identifier { get; set; }
        public Optional<IList<int>> InstanceIdsToExclude { get; set; }
        public Optional<IList<int>> ProductIdsToExclude { get; set; }
        public Optional<InventoryUniquenessLevel> UniquenessLevel { get; set; }
        public Optional<IList<int>> VariantIdsToExclude { get; set; }
    }
}
