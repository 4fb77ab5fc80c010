/*
 * Holds a URL string, which may be null, together with its ActionUrlKind classification.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ActionUrl
{
    #region Public Properties

    public string? Url { get; set; }
    public ActionUrlKind UrlKind { get; set; }

    #endregion
}
