/*
 * Permission type system names in underscore form, such as Cpr_Read.
 */
namespace Qualara.Actors.Web.ServiceClients;
public static class ActorPermissionTypeSystemNames
{
    public const string CprEdit = "Cpr_Edit";
    public const string CprRead = "Cpr_Read";
    public const string MergeActor = "Merge_Actor";
}
