namespace Qualara.Core.Contract.Api.Upload;

/// <summary>
/// A file sent with a request, by content or by name.
/// </summary>
public interface IFileRepresentation : IPolymorphicModel
{
}
