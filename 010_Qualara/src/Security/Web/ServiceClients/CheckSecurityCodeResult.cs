/*
 * Holds a CheckSecurityCodeResultKind value together with an error message string. Neither
 * property is required.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class CheckSecurityCodeResult
    {
        public string ErrorMessage
        {
            get;
            set;
        }

        public CheckSecurityCodeResultKind Kind
        {
            get;
            set;
        }
    }
}
