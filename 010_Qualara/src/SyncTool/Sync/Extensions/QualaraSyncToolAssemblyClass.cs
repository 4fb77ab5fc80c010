namespace Qualara.SyncTool.Sync.Extensions
{
    /// <summary>
    /// A declared type of this assembly.
    /// </summary>
    public class QualaraSyncToolAssemblyClass
    {
    }
}
