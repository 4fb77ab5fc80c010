/*
 * Pairs an appendix's Id with its AppendixNo, which are two separate numbers.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixInfo{
    public int AppendixNo { get; set; }
    public int Id { get; set; }
}
