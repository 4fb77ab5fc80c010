/*
 * Identifies a file by its name rather than by its content, and the name must be supplied when the
 * object is created.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Upload;

[PublicModel(SkipGeneration = BooleanOption.True)]
public class FileNameFileRepresentation : IFileRepresentation
{
    public required string FileName { get; init; }
}
