/*
 * Pairs a UserOrGroupKind tag with an integer Value.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class UserOrGroup
{
    public UserOrGroupKind Kind { get; set; }

    public int Value { get; set; }
}
