/*
 * Names the supported file formats; an unset FileType value is None, the zero member.
 */
namespace SyncTool.Sync.BaseClasses
{
    public enum FileType
    {
        None,
        Excel,
        CSV,
        SQL,
        Xml,
        FixedWidth
    }
}
