namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public static class ActorImportChunking
{
    public const int ChunkSize = 800; // How many candidates for each chunk
    public const int PortionSize = 100; // How many candidates to process in one go
    public const int MaxThreads = 8; // Max amount of threads to use
}
