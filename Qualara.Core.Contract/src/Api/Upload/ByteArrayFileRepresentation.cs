/*
 * Carries a file's content as an in-memory byte array, which must be supplied when the object is
 * created.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Upload;

[PublicModel(SkipGeneration = BooleanOption.True)]
public class ByteArrayFileRepresentation : IFileRepresentation
{
    public required byte[] Bytes { get; init; }
}
