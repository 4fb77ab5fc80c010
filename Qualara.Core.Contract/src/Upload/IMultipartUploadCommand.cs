using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Upload;

/// <summary>
/// A command sent as multipart/form-data with a file part.
/// </summary>
public interface IMultipartUploadCommand : ICommand
{
    string FileName { get; }

    Stream FileRepresentation { get; }
}
