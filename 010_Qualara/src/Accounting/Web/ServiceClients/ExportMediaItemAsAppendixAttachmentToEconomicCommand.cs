/*
 * Command with no result that attaches a media item to an appendix number in Economic for one
 * organizational unit; all three ids are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class ExportMediaItemAsAppendixAttachmentToEconomicCommand : ICommand
{
    public required int AppendixNo { get; set; }
    public required int MediaItemId { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
