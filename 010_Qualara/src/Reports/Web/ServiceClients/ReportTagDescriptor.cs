/*
 * A lightweight view of a tag: its id and display name.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;

    public class ReportTagDescriptor
    {
        public string DisplayName { get; set; }

        public int Id { get; set; }
    }
}
