/*
 * Sets the organizational unit of one import draft entry; the unit id must be assigned but may be
 * null.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetImportAccountingDraftEntryOrganizationalUnitCommand : ICommand
{
    public required int EntryId { get; set; }
    public required int? OrganizationalUnitId { get; set; }
}
