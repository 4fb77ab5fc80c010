/*
 * Removal updates for a ProductDashboardTab model. Folders and product references are matched by
 * Guid, and search tag references by integer id. Each type implements both update interfaces.
 */
using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RemoveProductDashboardFolderModelUpdate : IModelUpdateContract<ProductDashboardTab>, IModelUpdate
{
	public required Guid GlobalId { get; set; }
}

public class RemoveProductDashboardTabProductReferenceModelUpdate : IModelUpdateContract<ProductDashboardTab>,
	IModelUpdate
{
	public required Guid GlobalId { get; set; }
}

public class RemoveProductDashboardTabSearchTagReferenceModelUpdate : IModelUpdateContract<ProductDashboardTab>,
	IModelUpdate
{
	public required int SearchTagId { get; set; }
}
