/*
 * Command that names one setting by category system name, setting system name and level, and
 * carries the updates for its SettingValueEntity; its result is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to set a setting value on a level.
///</summary>
public class SetSettingValueCommand : ICommandWithResult<Unit>
{
    public required string CategorySystemName
    {
        get;
        set;
    }
    public required LevelId LevelId
    {
        get;
        set;
    }
    public List<IModelUpdateContract<SettingValueEntity>> ModelUpdates
    {
        get;
        set;
    }
    public required string SettingSystemName
    {
        get;
        set;
    }

    public SetSettingValueCommand()
    {
        // The list starts empty so updates such as SetStringSettingValueModelUpdate can be added
        // without creating a list first.
        ModelUpdates = new List<IModelUpdateContract<SettingValueEntity>>();
    }
}
