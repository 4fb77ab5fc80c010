/*
 * Holds one column name, which is set by the constructor and cannot change afterwards.
 */
namespace Qualara.SyncTool.Sync.BaseClasses;


public class ColumnInfo
{
    public ColumnInfo(string columnName)
    {
        ColumnName = columnName;
    }

    public string ColumnName { get; }
}
