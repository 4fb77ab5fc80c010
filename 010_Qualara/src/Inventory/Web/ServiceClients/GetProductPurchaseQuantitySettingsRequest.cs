namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve purchase quantity settings for a specific product
/// </summary>
public class GetProductPurchaseQuantitySettingsRequest : IRequest
{
    /// <summary>
    /// Gets or sets the optional flag indicating whether the purchase quantity settings should be retrieved from the shadow context
    /// </summary>
    public Optional<bool> InShadow { get; set; }

    /// <summary>
    /// Gets or sets an optional organizational unit ID to scope the purchase quantity settings to.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Gets or sets the required product identifier used to retrieve purchase quantity settings in inventory management
    /// </summary>
    public required int ProductId { get; set; }
}
