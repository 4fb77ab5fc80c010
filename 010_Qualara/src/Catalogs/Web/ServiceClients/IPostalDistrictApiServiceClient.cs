using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Client for postal district-related API operations.
/// </summary>
public interface IPostalDistrictApiServiceClient
{
    /// <summary>
    /// Gets the postal district by its code.
    /// </summary>
    /// <param name="request">
    /// The <code>GetPostalDistrictByCodeRequest</code> with the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<GetResult<PostalDistrict>> GetPostalDistrictByCode(GetPostalDistrictByCodeRequest request);

    /// <summary>
    /// Returns a list of postal districts that match the search pattern.
    /// </summary>
    /// <param name="request">
    /// A <code>LookupLocationCodeRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<List<PostalDistrict>> LookupPostalDistrict(LookupPostalDistrictRequest request);
}
