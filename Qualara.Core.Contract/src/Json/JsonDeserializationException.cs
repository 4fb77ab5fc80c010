/*
 * Deserialization failure that carries the raw JSON, which must be set at construction and is
 * printed ahead of the usual exception text.
 */
namespace Qualara.Core.Contract.Json;

public class JsonDeserializationException : Exception
{
    public JsonDeserializationException(string message) : base(message)
    {
    }

    public JsonDeserializationException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public required string JsonData { get; init; }

    public override string ToString()
    {
        return $"{JsonData}\n{base.ToString()}";
    }
}
