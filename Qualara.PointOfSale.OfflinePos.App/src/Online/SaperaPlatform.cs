namespace Qualara.PointOfSale.OfflinePos.App.Online;

// Where the back office's gateway lives and which tenant the register works in.
public sealed record SaperaPlatform(string GatewayUrl, string Tenant, bool LoginRequired = false);
