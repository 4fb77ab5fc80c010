/*
 * Records for a day view: tasks that are flagged as main or carry an optional time, hourly product
 * options with an optional default id, and a file attachment held as raw bytes.
 */
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record MyDayOrderTask(int TaskId, string Title, bool IsMain);
public sealed record MyDayGeneralTask(int TaskId, string Title, MyDayTime? Time);

public sealed record MyDayHourProducts(IReadOnlyList<MyDayHourProduct> Options, int? DefaultProductId);

public sealed record MessageAttachment(string FileName, string ContentType, byte[] Content);
