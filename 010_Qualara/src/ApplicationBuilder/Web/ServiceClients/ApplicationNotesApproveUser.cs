/*
 * Minimal user reference made of an int Id and a nullable Name.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesApproveUser
{
    #region Public Properties

    public int     Id   { get; set; }
    public string? Name { get; set; }

    #endregion
}
