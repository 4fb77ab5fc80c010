namespace Qualara.Core.App.Builder.ServiceRegistration
{
    /// <summary>
    /// Marks the proxy class that serves an API service's operations.
    /// </summary>
    public interface IApiServiceProxy
    {
    }
}
