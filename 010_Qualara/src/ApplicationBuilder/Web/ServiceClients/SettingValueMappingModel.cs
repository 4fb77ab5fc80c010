/*
 * Holds one SettingBoolToIntMapping, wrapped in Optional, as its only member.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


public class SettingValueMappingModel
{
    public Optional<SettingBoolToIntMapping> BoolToIntMapping
    {
        get;
        set;


    }
}
