/*
 * Settings for one device: file paths, organizational unit, sync server and store name by
 * position, with init-only switches that keep their type defaults except two.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sync;

namespace Qualara.PointOfSale.OfflinePos.App;

public sealed record PosDeviceOptions(
	string? SnapshotPath, string? OutboxPath, int OrganizationalUnitId, string? SyncServer, string? StoreName)
{
	public IKeyProtection? KeyProtection { get; init; }
	public IKeyProtection? LoginProtection { get; init; }
	public bool AllowDraftSalesOrders { get; init; }
	/// <summary>
	/// Nullable, so leaving it unset differs from false.
	/// </summary>
	public bool? ShowStartSaleScreen { get; init; }
	/// <summary>
	/// Defaults to true, unlike the other flags.
	/// </summary>
	public bool StartOnHome { get; init; } = true;
	public string? DeviceName { get; init; }
	public bool CompactByDefault { get; init; }
	public string CvrApiUrl { get; init; } = "https://cvrapi.dk/api";
	public bool SharedSnapshot { get; init; }
	public InstallationPlatform? Installation { get; init; }
	public bool StoreSwitchInHeader { get; init; }
}
