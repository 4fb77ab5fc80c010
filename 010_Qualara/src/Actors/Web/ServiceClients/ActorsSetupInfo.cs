namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents defined Actors setup with its definer info.
    /// </summary>
    public class ActorsSetupInfo
    {
        /// <summary>
        /// Actors setup.
        /// </summary>
        public ActorsSetup ActorsSetup { get; set; }
        /// <summary>
        /// Id of the organizational unit on which actors setup is defined.
        /// </summary>
        public int DefinedOnOrganizationalUnitId { get; set; }
    }
}
