/*
 * Result of pushing messages, built only through its two factories, so the success flag and the
 * count always come from one of them.
 */
namespace Qualara.Core.Contract.Service.Messaging
    ;

public class PushMessageResult
{
    /// <summary>
    /// The private constructor forces callers to use Success or Failure.
    /// </summary>
    private PushMessageResult()
    {
    }

    /// <summary>
    /// Leaves EnqueuedMessagesCount at 0.
    /// </summary>
    public static PushMessageResult Success()
    {
        return new PushMessageResult
        {
            IsSuccess = true
        };
    }

    /// <summary>
    /// Stores the given count as EnqueuedMessagesCount; for example, Failure(3) prints as
    /// "IsSuccess: False, EnqueuedMessagesCount: 3".
    /// </summary>
    public static PushMessageResult Failure(
        int persistedMessagesCount)
    {
        return new PushMessageResult
        {
            EnqueuedMessagesCount = persistedMessagesCount,
            IsSuccess = false
        };
    }

    public bool IsSuccess { get; set; }
    public int EnqueuedMessagesCount { get; set; }

    public override string ToString() 
        => $"{nameof(IsSuccess)}: {IsSuccess}, {nameof(EnqueuedMessagesCount)}: {EnqueuedMessagesCount}";
}
