/*
 * Permission names and entity identifiers for actor navigation security.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorsNavigationSecurityConstants
    {
        /// <summary>
        /// All four permissions share the navigation.access prefix, followed by dotted lower-case
        /// words.
        /// </summary>
        public const string AccessActorDirectoriesPermission = "navigation.access.actor.directories";
        public const string AccessActorsMetadataRecordsPermission = "navigation.access.actors.metadata.records";
        public const string AccessActorsSetupPermission = "navigation.access.actors.setup";
        public const string AccessAttachmentTypesPermission = "navigation.access.actor.attachment.types";

        public const int EntityId = 1;
        /// <summary>
        /// EntityTypeSystemName and PermissionTypeCategorySystemName hold the same text but are
        /// separate constants.
        /// </summary>
        public const string EntityTypeSystemName = "actors.navigation";
        public const string PermissionTypeCategorySystemName = "actors.navigation";
    }
}
