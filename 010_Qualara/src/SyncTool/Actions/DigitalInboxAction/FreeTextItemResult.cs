/*
 * Marks free-text item results; adds no members to ItemResult.
 */
namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class FreeTextItemResult : ItemResult
    {
    }
}
