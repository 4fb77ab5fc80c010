namespace Qualara.Core.Contract.Api.Push;

/// <summary>
/// Marks the data of a push message.
/// </summary>
public interface IPushMessagePayload
{
}
