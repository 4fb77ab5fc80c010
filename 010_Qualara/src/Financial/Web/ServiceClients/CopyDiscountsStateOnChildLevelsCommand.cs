/*
 * Command that copies discount state to child levels, for a required level id and a required
 * read-only list of entity ids.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CopyDiscountsStateOnChildLevelsCommand :  ICommand
    {

        public required IReadOnlyList<int> EntityIds { get; set; }

        public required int LevelId { get; set; }
    }
}
