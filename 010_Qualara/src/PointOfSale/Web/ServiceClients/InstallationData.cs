/*
 * Holds four installation values; each is required, so the object initializer must set every one.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class InstallationData
{
    public required string AppVersion { get; set; }

    public required string InstallationId { get; set; }

    public required string MachineName { get; set; }

    public required int OuId { get; set; }
}
