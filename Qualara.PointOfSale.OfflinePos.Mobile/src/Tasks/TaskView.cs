/*
 * Immutable records for task data: TaskView carries one task with its state, time span, related
 * item, state options and worklogs, built from TaskStateOption and WorklogView lists.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Tasks;

using System;
using System.Collections.Generic;
using Qualara.Scheduling.Web.ServiceClients;

// Mobile-side mirror of the personal-tasks API shapes.

public sealed record TaskView(
    int Id,
    string Title,
    string? Description,
    string? TypeName,
    int? StateId,
    string? StateName,
    TaskStateKind StateKind,
    DateTimeOffset? From,
    DateTimeOffset? To,
    string? RelatedType,
    int? RelatedId,
    string? RelatedIdentifier,
    IReadOnlyList<TaskStateOption> States,
    IReadOnlyList<WorklogView> Worklogs
);

/// <summary>
/// One state choice for a task, pairing its id and name with a TaskStateKind.
/// </summary>
public sealed record TaskStateOption(int Id, string Name, TaskStateKind Kind);

/// <summary>
/// Minutes is always required, while the start and end can be null; HourProductId defaults to null,
/// so callers may omit it.
/// </summary>
public sealed record WorklogChange(
    int TaskId,
    string Title,
    int UserId,
    DateTimeOffset Date,
    int? StartMinutes,
    int? EndMinutes,
    int Minutes,
    string? Description,
    int? HourProductId = null
);
