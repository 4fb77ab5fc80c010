/*
 * Links one product id to a dashboard folder, through both FolderId and a Folder reference.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ProductDashboardFolderProduct Id={Id}")]
public class ProductDashboardFolderProduct
{
    public ProductDashboardFolder Folder { get; set; }

    public int FolderId { get; set; }

    public int Id { get; set; }

    public int ProductId { get; set; }
}
