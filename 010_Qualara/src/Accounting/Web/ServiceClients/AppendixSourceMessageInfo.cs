/*
 * Links an appendix, by id and number, to an appendix source, by id and tag.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixSourceMessageInfo {
    public int AppendixId { get; set; }
    public int AppendixNo { get; set; }
    public int AppendixSourceId { get; set; }
    public string AppendixSourceTag { get; set; }
}
