/*
 * Base class for an invoice line, carrying only a description that ToString prints with a label.
 */
namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class ItemResult
    {
        public string Description { get; set; }        public override string ToString()
        {
            return "Description: " + Description;
        }
    }
}
