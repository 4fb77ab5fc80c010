/*
 * Removes the setting level keyed by a LevelId; the Optional RemoveAllChildLevels flag covers the
 * level's child levels.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RemoveSettingLevelCommand : ICommand
    {
        public required LevelId Id { get; set; }
        public Optional<bool> RemoveAllChildLevels { get; set; }
    }
}
