/*
 * Gender values: Male 1, Female 2.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum Gender
{
    Male = 1,
    Female,
}
