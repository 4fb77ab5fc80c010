// Stand-in for the Qualara server (the gateway the service clients post to; not in this repo and not rebuilt).
// Start: dotnet run --project stubs/Gateway -- --urls http://127.0.0.1:5080
Qualara.Stubs.Gateway.GatewayApp.Build(args).Run();
