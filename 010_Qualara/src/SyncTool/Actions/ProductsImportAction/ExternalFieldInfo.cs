/*
 * Holds one external field's attribute system name with integer and string values.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction;

public class ExternalFieldInfo
{
    public string AttributeSystemName;
    public int IntValue;
    public string StringValue;

    public ExternalFieldInfo()
    {
    }
}
