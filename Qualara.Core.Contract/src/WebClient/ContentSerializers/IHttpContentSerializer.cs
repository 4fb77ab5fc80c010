/*
 * Turns a request or command into HttpContent, and the resolver chooses the serializer from the
 * request or command type.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.WebClient.ContentSerializers;

public interface IHttpContentSerializer
{
    HttpContent Serialize(IRequest requestOrCommand);
}

public interface IHttpContentSerializerResolver
{
    IHttpContentSerializer GetSerializer(Type requestOrCommandType);
}
