/*
 * Collects ActivateCultureResult entries. The constructor starts Results as an empty list, so a
 * new instance never has a null collection.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ActivateCulturesResult
{
    #region Constructors

    public ActivateCulturesResult()
    {
        Results = new List<ActivateCultureResult>();
    }

    #endregion

    #region Public Properties

    public IList<ActivateCultureResult> Results { get; set; }

    #endregion
}
