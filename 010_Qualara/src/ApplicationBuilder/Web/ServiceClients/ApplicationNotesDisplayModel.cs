/*
 * Wraps an ApplicationNotes instance with IsApproved and IsRead flags for display.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesDisplayModel
{
    #region Public Properties

    public ApplicationNotes ApplicationNotes { get; set; }
    public bool  IsApproved       { get; set; }

    public bool IsRead { get; set; }

    #endregion
}
