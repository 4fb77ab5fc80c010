/*
 * Result pair of integers for a created appendix: its id and its number.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAppendixResult
    {
        public int AppendixId { get; set; }
        public int AppendixNo { get; set; }
    }
}
