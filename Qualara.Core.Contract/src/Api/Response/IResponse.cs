/*
 * Common response shape with a failure flag and an error, published for the Swift and Kotlin
 * clients.
 */
using Qualara.Core.Contract.Api.Attributes;
using JetBrains.Annotations;

namespace Qualara.Core.Contract.Api.Response;

[PublicModel(ApiClient = ApiClient.Swift | ApiClient.Kotlin, DeclareAsImplementedInterface = BooleanOption.True)]
public interface IResponse : IPolymorphicModel
{
    /// <summary>
    /// Generation of this property is skipped for every client except C#.
    /// </summary>
    [PublicModelProperty(SkipGeneration = BooleanOption.True, ApiClient = ApiClient.AllExceptCSharp)]
    bool IsFailed { get; }

    [PublicModelProperty(SkipGeneration = BooleanOption.True)]
    Error Error { get; }
}
