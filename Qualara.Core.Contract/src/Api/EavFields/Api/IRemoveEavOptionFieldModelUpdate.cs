namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Removes one option, identified by its id.
/// </summary>
public interface IRemoveEavOptionFieldModelUpdate
{
    /// <summary>
    /// Identifies the item.
    /// </summary>
    int OptionId { get; init; }
}
