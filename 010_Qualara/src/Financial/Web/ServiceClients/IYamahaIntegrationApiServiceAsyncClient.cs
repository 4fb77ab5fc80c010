/*
 * Extends the synchronous Yamaha integration client with awaitable versions of its two reads: one
 * yields a generated file as an IStreamWithMetadata, the other a parsed XML result.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using System.Threading.Tasks;

/// <summary>
/// Async service client interface for YamahaIntegration API operations
/// </summary>
public interface IYamahaIntegrationApiServiceAsyncClient : IYamahaIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetGeneratedYamahaFileAsync(GetGeneratedYamahaFileRequest request);

    [MustUseReturnValue]
    Task<Response<YamahaXmlParsedResult>> GetParsedYamahaXmlAsync(GetParsedYamahaXmlRequest request);
}
