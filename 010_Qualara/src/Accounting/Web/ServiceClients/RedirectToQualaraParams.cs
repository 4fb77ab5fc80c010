using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Used to redirect to the QUALARA web app.
    /// </summary>
    public class RedirectToQualaraParams
    {
        /// <summary>
        /// Host and domain used to build the redirect target.
        /// </summary>
        public string AppHost { get; set; }
        public string Domain { get; set; }
        /// <summary>
        /// Optional, so an unset hash can be told apart from one set to a value.
        /// </summary>
        public Optional<string> TokenIdHash { get; set; }
    }
}
