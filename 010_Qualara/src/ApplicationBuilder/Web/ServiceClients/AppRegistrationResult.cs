/*
 * Wraps a single AppRegistrationResultKind value that reports an app registration outcome.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class AppRegistrationResult
{
    #region Public Properties

    public AppRegistrationResultKind Registration { get; set; }

    #endregion
}
