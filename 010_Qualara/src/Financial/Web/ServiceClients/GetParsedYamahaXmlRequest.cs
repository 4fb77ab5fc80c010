/*
 * Request that holds one required string of Base64-encoded file content.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetParsedYamahaXmlRequest : IRequest
{
    public required string FileContentBase64 { get; set; }
}
