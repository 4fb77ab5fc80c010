/*
 * Batches supplier changes as updates, creations and deletions by id, plus a unit id, and each
 * part is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSuppliersChangeSet
{
    public Optional<IList<ChangeProductSupplierModel>> ChangeModels { get; set; }

    public Optional<IList<CreateProductSupplierModel>> CreateModels { get; set; }

    public Optional<IList<int>> IdsToDelete { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
