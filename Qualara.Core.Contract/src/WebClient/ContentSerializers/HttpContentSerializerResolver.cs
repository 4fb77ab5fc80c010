/*
 * Picks the body serializer from the request type: multipart form data for upload commands and
 * JSON for everything else. The factory delegates are invoked on each lookup.
 */
using Qualara.Core.Contract.Upload;

namespace Qualara.Core.Contract.WebClient.ContentSerializers;

public class HttpContentSerializerResolver : IHttpContentSerializerResolver  
{
    private readonly Func<JsonHttpContentSerializer> _jsonHttpContentSerializer;
    private readonly Func<MultipartUploadCommandHttpContentSerializer> _multipartUploadCommandHttpContentSerializer;

    public HttpContentSerializerResolver(Func<JsonHttpContentSerializer> jsonHttpContentSerializer,
        Func<MultipartUploadCommandHttpContentSerializer> multipartUploadCommandHttpContentSerializer)
    {
        _jsonHttpContentSerializer = jsonHttpContentSerializer;
        _multipartUploadCommandHttpContentSerializer = multipartUploadCommandHttpContentSerializer;
    }

    public IHttpContentSerializer GetSerializer(Type requestOrCommandType)
    {
        // Matches on the interface's simple name, not on its type identity, so an interface with
        // that name from any namespace also selects multipart.
        if (requestOrCommandType.GetInterfaces().Any(it => it.Name == nameof(IMultipartUploadCommand)))
            return _multipartUploadCommandHttpContentSerializer();

        return _jsonHttpContentSerializer();
    }
}
