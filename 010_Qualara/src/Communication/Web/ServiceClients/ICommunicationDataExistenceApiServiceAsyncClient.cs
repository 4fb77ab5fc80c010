using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Asynchronous client for communication data existence checks.
/// </summary>
public interface ICommunicationDataExistenceApiServiceAsyncClient : ICommunicationDataExistenceApiServiceClient
{
    /// <summary>
    /// Checks existence of requested communication data.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<CommunicationDataExistenceResult>>> CheckCommunicationDataExistenceAsync(CheckCommunicationDataExistenceRequest request);

    /// <summary>
    /// Checks whether an SMS exists.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<bool>> CheckSmsExistenceAsync(CheckSmsExistenceRequest request);
}
