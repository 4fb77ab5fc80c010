/*
 * Derives from ISetEavValueModelUpdate, so it fits wherever set-value updates go.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public interface IClearEavValueModelUpdate : ISetEavValueModelUpdate
{
}
