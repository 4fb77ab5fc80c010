// Stand-ins for the outside web APIs that SyncTool jobs call (not on this machine): EBikeConnect and e-conomic's REST API.
// Start: dotnet run --project stubs/WebApis (EBikeConnect on http://127.0.0.1:5310, e-conomic on http://127.0.0.1:5320)
var eBikeConnect = Qualara.Stubs.WebApis.EBikeConnectApp.Build(args);
var economic = Qualara.Stubs.WebApis.EconomicApp.Build(args);
await Task.WhenAll(eBikeConnect.RunAsync(), economic.RunAsync());
