namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// OptionId is required to locate the option. The other members change only when set.
/// </summary>
public interface IChangeEavOptionFieldModelUpdate
{
    /// <summary>
    /// Identifies the item.
    /// </summary>
    int OptionId { get; init; }
    
    /// <summary>
    /// New label for the item.
    /// </summary>
    Optional<string> DisplayName { get; init; }
    
    /// <summary>
    /// New or same show order for this item.
    /// </summary>
    Optional<int> Order { get; init; }
}
