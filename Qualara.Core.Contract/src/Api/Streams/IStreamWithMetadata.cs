namespace Qualara.Core.Contract.Api.Streams;

/// <summary>
/// A downloaded file; disposing it releases the response it is read from.
/// </summary>
public interface IStreamWithMetadata : IDisposable
{
    Stream Stream { get; }

    string FileName { get; }

    string MediaType { get; }

    long StreamLength { get; }

    bool Inline { get; }

    int ExpiresInMinutes { get; }
}
