using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Country services.
/// </summary>
public interface ICountryApiServiceClient
{
    /// <summary>
    /// Returns a list of countries that match the search pattern.
    /// </summary>
    /// <param name="request">
    /// A <code>LookupRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<List<EntityDescriptor>> LookupCountry(LookupCountryRequest request);
}
