using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    ///     Query result kind for retrieval of list settings
    /// </summary>
    public enum GetListSettingsResultKind
    {
        /// <summary>
        /// NoDefaultSettings means the query worked but no default list settings exist.
        /// </summary>
        Success = 1,
        NoDefaultSettings = 2,
    }
}
