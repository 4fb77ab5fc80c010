/*
 * Four lowercase status strings for one setup check, compiled into callers as consts.
 */
namespace Qualara.SyncTool.Ai
{
    /// <summary>Status of one setup check.</summary>
    public static class SetupCheckStatus
    {
        public const string Ok = "ok";
        public const string Missing = "missing";
        public const string Warning = "warning";
        public const string Unknown = "unknown";
    }
}
