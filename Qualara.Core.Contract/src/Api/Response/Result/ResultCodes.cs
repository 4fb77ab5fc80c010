namespace Qualara.Core.Contract.Api.Response.Result;

public enum GetResultCode
{
    Success,
    NotExists,
    ValidationFailed
}

public enum DeleteResultCode
{
    Success,
    EntityNotExists,
    EntityInUse
}

public enum MarkAsDeletedResultCode
{
    Success,
    EntityNotFound,
    EntityIsInUse,
    EntityIsAlreadyMarkedAsDeleted
}

public enum ScrambleEntityResultCode
{
    Success,
    EntityNotFound,
    AlreadyScrambled
}

/// <summary>
/// One page of entries; OverallEntryCount is filled only when the request asked for it.
/// </summary>
public interface IPageResult<T>
{
    int? OverallEntryCount { get; set; }

    IList<T> Entries { get; set; }
}
