/*
 * Result holding a list of actor matches; the constructor gives a new instance an empty list
 * rather than null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class MatchingActorsResult
{
    #region Properties

    public List<ActorMatch> ActorMatches { get; set; }

    #endregion

    #region Constructors

    public MatchingActorsResult()
    {
        ActorMatches = new List<ActorMatch>();
    }

    #endregion
}
