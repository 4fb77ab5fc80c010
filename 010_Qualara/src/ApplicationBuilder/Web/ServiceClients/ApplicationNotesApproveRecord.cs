/*
 * Records an approval of a note for one tenant. It holds the note id, the tenant both as an object
 * and as TenantId, the approving user, and created and updated audit info, and the debugger shows
 * it by Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("ApplicationNotesApproveRecord Id={Id}")]
public class ApplicationNotesApproveRecord
{
    #region Public Properties

    public int                    ApplicationNotesId { get; set; }
    public ModificationInfo        CreatedInfo        { get; set; }
    public int                     Id                 { get; set; }
    public Tenant Tenant             { get; set; }
    public int                     TenantId           { get; set; }
    public ModificationInfo        UpdatedInfo        { get; set; }
    public ApplicationNotesApproveUser User               { get; set; }

    #endregion
}
