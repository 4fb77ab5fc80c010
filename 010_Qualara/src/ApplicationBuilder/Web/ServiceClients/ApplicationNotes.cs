/*
 * Note record holding a kind, title, note text, background color, publish and approval flags, a
 * flag for all tenants and a list of linked tenants. It also keeps created and updated audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Color;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// The debugger shows instances by Id only.
/// </summary>
[DebuggerDisplay("ApplicationNotes Id={Id}")]
public class ApplicationNotes
{
    #region Constructors

    public ApplicationNotes()
    {
        // Tenants starts as an empty list; the target-typed new() builds a
        // List<ApplicationNotesTenant>.
        Tenants = new();
    }

    #endregion

    #region Public Properties

    public ApplicationNotesKind         ApplicationNotesType      { get; set; }
    public Color      BackgroundColor           { get; set; }
    public ModificationInfo CreatedInfo               { get; set; }
    public int                          Id                        { get; set; }
    public bool       IsAnswerToSupportExpected { get; set; }
    public bool       IsApproveNeeded           { get; set; }
    public bool       IsForAllTenants           { get; set; }
    public bool       IsPublished               { get; set; }

    public string? Notes { get; set; }

    public List<ApplicationNotesTenant> Tenants { get; set; }

    public string? Title { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }

    #endregion
}
