namespace Qualara.Core.Contract.Api.Search;

/// <summary>
/// How a lookup pattern matches.
/// </summary>
public enum LookupKind
{
    StartsWith,
    Contains
}
