using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Client for communication data existence checks.
/// </summary>
public interface ICommunicationDataExistenceApiServiceClient
{
    /// <summary>
    /// Checks existence of requested communication data.
    /// </summary>
    [MustUseReturnValue]
    Response<List<CommunicationDataExistenceResult>> CheckCommunicationDataExistence(CheckCommunicationDataExistenceRequest request);

    /// <summary>
    /// Checks whether an SMS exists.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> CheckSmsExistence(CheckSmsExistenceRequest request);
}
