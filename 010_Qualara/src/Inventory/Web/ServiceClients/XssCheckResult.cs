/*
 * Result of an XSS check, giving its kind and a suggested substitution string.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class XssCheckResult
    {
        public XssCheckResultKind ResultKind { get; set; }
        public string SuggestedSubstitution { get; set; }
    }
}
