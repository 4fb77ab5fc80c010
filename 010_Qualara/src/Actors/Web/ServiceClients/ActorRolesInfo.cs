namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents actor entity with their roles to be displayed in a table.
    /// </summary>
    public class ActorRolesInfo
    {
        /// <summary>
        /// The actor about which this entity is.
        /// </summary>
        public string ActorText { get; set; }
        /// <summary>
        /// Actor id.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Actor roles.
        /// </summary>
        public IList<string> Roles { get; set; } = new List<string>();
    }
}
