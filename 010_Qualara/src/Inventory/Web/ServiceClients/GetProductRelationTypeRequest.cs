namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Request model to get a ProductRelationType from inventory aggregate
/// </summary>
public class GetProductRelationTypeRequest : IRequest
{
    /// <summary>
    /// Id of the entity to get
    /// </summary>
    public required int Id { get; set; }
}
