/*
 * Declares two synchronous reads: a generated file returned as an IStreamWithMetadata and a
 * YamahaXmlParsedResult for parsed XML. Both wrap their payload in a Response.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;

/// <summary>
/// Service client interface for YamahaIntegration API operations
/// </summary>
public interface IYamahaIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetGeneratedYamahaFile(GetGeneratedYamahaFileRequest request);

    [MustUseReturnValue]
    Response<YamahaXmlParsedResult> GetParsedYamahaXml(GetParsedYamahaXmlRequest request);
}
