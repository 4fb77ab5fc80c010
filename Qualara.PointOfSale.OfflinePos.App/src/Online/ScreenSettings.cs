/*
 * Loads and saves screen setting values through the register access's session, always addressing
 * them at the organizational-unit level that Level builds. LoadAsync groups the requested settings
 * by category and makes one settings-API request per category, filling any setting the server did
 * not return with its DefaultOn and a null int. SaveAsync sends a single update per call, bool or
 * int depending on the setting's kind. Both run inside Session.CallAsync with an operation name.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Reads and writes the screen settings against the server, per the logged-in organizational unit.
/// </summary>
public sealed class ScreenSettings(RegisterAccess access)
{
    private readonly RegisterAccess _access = access;

    /// <summary>
    /// Loads the current value of every setting.
    /// </summary>
    public async Task<IReadOnlyList<ScreenSettingValue>> LoadAsync(
        IReadOnlyList<ScreenSetting> settings, int organizationalUnitId)
      => await _access.Session.CallAsync(
            async clients =>
        {
            var api = clients.Resolve<ISettingsApiServiceAsyncClient>();

            var values = new List<ScreenSettingValue>();
            // Two settings sharing a category cost a single request.
            foreach (var category in settings.GroupBy(it => it.Category))
            {
                var response = await api.GetSettingValuesOnlyAsync(new()
                {
                    CategorySystemName = category.Key,
                    SettingSystemNames = [.. category.Select(it => it.SystemName)],
                    LevelId = Level(organizationalUnitId),
                });
                var stored = response.UnwrapValue();

                values.AddRange(category.Select(setting =>
                {
                    var match = stored.FirstOrDefault(it => it.SystemName == setting.SystemName);
                    // A stored entry without a bool value still falls back to DefaultOn, while its
                    // int is kept as returned, possibly null.
                    return match == null
                        ? new ScreenSettingValue(setting, setting.DefaultOn, default(int?))
                        : new ScreenSettingValue(setting, match.BoolValue ?? setting.DefaultOn, match.IntValue);
                }));
            }
            // Grouping reorders settings, so results are put back in the caller's order by
            // matching each input setting with ==.
            return settings.Select(it => values.First(value => value.Setting == it)).ToList();
        }, "LoadAsync");

    /// <summary>
    /// Writes one setting's value for the logged-in organizational unit.
    /// </summary>
    public async Task SaveAsync(ScreenSettingValue value, int organizationalUnitId)
      => await _access.Session.CallAsync(
            async clients =>
        {
            var api = clients.Resolve<ISettingsApiServiceAsyncClient>();

            // Every kind other than YesNo, such as Choice, is written through Int.
            var command = new SetSettingValueCommand()
            {
                CategorySystemName = value.Setting.Category,
                SettingSystemName = value.Setting.SystemName,
                LevelId = Level(organizationalUnitId),
                ModelUpdates =
                [
                    value.Setting.Kind == ScreenSettingKind.YesNo
                        ? new SetBoolSettingValueModelUpdate { Value = value.Bool }
                        : new SetIntSettingValueModelUpdate { Value = value.Int },
                ],
            };
            (await api.SetSettingValueAsync(command)).EnsureSuccess();
            // SaveAsync discards this value.
            return true;
        }, "SaveAsync");

    private static LevelId Level(int organizationalUnitId)
      => new()
      {
          Id = organizationalUnitId,
          TypeSystemName = "OrganizationalUnit",
      };
}
