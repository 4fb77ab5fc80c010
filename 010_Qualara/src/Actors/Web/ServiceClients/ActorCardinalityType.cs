/*
 * Actor cardinality choices: One 1, Many 2.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorCardinalityType
{
    One = 1,
    Many,
}
