// Stand-in for the sync server the point of sale talks to (POS_SYNC_SERVER; not in this repo and not rebuilt).
// Start: dotnet run --project stubs/SyncServer (http://localhost:5299/, the store of sample-store.json)
Qualara.Stubs.SyncServer.SyncServerApp.Build(args).Run();
