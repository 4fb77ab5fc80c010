/*
 * Serializes the whole request through the injected JSON service into a UTF-8 body with content
 * type application/json.
 */
using System.Text;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Json;

namespace Qualara.Core.Contract.WebClient.ContentSerializers;

public class JsonHttpContentSerializer : IHttpContentSerializer
{
    private readonly IJsonService _jsonService;

    public JsonHttpContentSerializer(IJsonService jsonService)
    {
        _jsonService = jsonService;
    }
        
    public HttpContent Serialize(IRequest requestOrCommand)
    {
        return new StringContent(_jsonService.Serialize(requestOrCommand), Encoding.UTF8, "application/json");
    }
}
