using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public static class SettingsApiServiceClientExtensions
{
    /// <summary>
    /// Writes one setting's value on a level (SetSettingValue with the model update that fits the value's type);
    /// throws when the server refuses it.
    /// </summary>
    public static void SetSettingValue(this ISettingsApiServiceClient client, LevelId level, string category, string setting, object? value) =>
        client.SetSettingValue(new SetSettingValueCommand
        {
            CategorySystemName = category,
            SettingSystemName = setting,
            LevelId = level,
            ModelUpdates =
            [
                value switch
                {
                    bool it => new SetBoolSettingValueModelUpdate { Value = it },
                    int it => new SetIntSettingValueModelUpdate { Value = it },
                    decimal it => new SetDecimalSettingValueModelUpdate { Value = it },
                    _ => (IModelUpdateContract<SettingValueEntity>)new SetStringSettingValueModelUpdate { Value = value?.ToString() },
                },
            ],
        }).EnsureSuccess();
}
