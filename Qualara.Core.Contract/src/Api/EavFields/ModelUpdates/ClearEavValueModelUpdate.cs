/*
 * Model update naming an EAV field whose value is to be cleared.
 */
namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public class ClearEavValueModelUpdate : SetEavValueModelUpdateBase, IClearEavValueModelUpdate
{
}
