namespace Qualara.Inventory.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// A request to retrieve the overridable properties of multiple products, optionally in the context of an organizational unit
/// </summary>
public class GetProductsOverridablePropertiesRequest : IRequest
{
    /// <summary>
    /// Gets or sets the optional flag indicating whether the overridable properties should be retrieved from the shadow context
    /// </summary>
    public Optional<bool> InShadow { get; set; }

    /// <summary>
    /// Gets or sets the optional organizational unit ID to scope the overridable properties retrieval
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Gets or sets the required list of product identifiers whose overridable properties should be retrieved
    /// </summary>
    public required List<int> ProductIds { get; set; }
}
