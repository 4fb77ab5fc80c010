namespace Qualara.Core.Versioning
{
    /// <summary>
    /// Version information returned by IConfigApiService.GetVersionInfo.
    /// </summary>
    public class VersionInfo
    {
    }
}
