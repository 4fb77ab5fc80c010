/*
 * Refers to a predefined property or to an EAV field system name; nothing here prevents setting
 * both.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorPredefinedPropertyOrEav
{
  public string EavFieldSystemName { get; set; }
  public ActorPredefinedPropertyKind? PredefinedProperty { get; set; }
}
