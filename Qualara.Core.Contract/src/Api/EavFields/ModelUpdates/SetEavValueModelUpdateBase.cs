/*
 * Abstract base for EAV value updates, holding the system name of the targeted field.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.EavFields.ModelUpdates;

public abstract class SetEavValueModelUpdateBase :
    IModelUpdateContract<IEavEntity>,
    ISetEavValueModelUpdate
{
    public string FieldSystemName { get; set; }
}
