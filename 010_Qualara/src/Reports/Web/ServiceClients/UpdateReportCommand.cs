/*
 * A command to update one report, identified by the required EntityId. ModelUpdates is also
 * required and has no default, so the caller must supply the list. The email kind, file deletions,
 * new files and tag ids are each Optional.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Core.Contract.Api.Emails;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;

    public class UpdateReportCommand : ICommand
    {
        public Optional<EmailKind?> DefaultEmailKind { get; set; }

        public required int EntityId { get; set; }

        public required IList<IModelUpdateContract<Report>> ModelUpdates { get; set; }

        public Optional<IList<int>> ReportFileIdsToDelete { get; set; }

        public Optional<IReadOnlyList<ReportFileModel>> ReportFiles { get; set; }

        public Optional<IReadOnlyList<int>> TagIds { get; set; }
    }
}
