/*
 * Result pairing a GetListSettingsResultKind with nullable ListSettings.
 */
#nullable enable
namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetDefaultListSettingsResult
    {
        public GetListSettingsResultKind Kind { get; set; }

        public ListSettings? Settings { get; set; }
    }
}
