/*
 * Specializes Response for list payloads, with its own Create factory and a private JSON
 * constructor, so instances come only from Create or deserialization.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Response;

[PublicModel(ApiClient = ApiClient.Kotlin, SkipGeneration = BooleanOption.True)]
public class ResponseList<T> : Response<IList<T>>
{
    public static ResponseList<T> Create(ErrorOrValue<IList<T>> value)
        => new ResponseList<T> { ErrorOrValue = value };

    [JsonConstructor]
    private ResponseList()
    { }
}
