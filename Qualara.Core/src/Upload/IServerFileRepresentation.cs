/*
 * Server-side file representation that stores itself at a location through the given file system;
 * it is exposed as a Stream in generated public models.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Upload;

namespace Qualara.Core.Upload
{
    [PublicModel(GenerateAsType = "System.IO.Stream")]
    public interface IServerFileRepresentation : IFileRepresentation, IPolymorphicModel
    {
        void Store(IFileSystem fileSystem, string location);
    }
}
