/*
 * Immutable records for EAN requisition status rows and subject-and-text notes with optional
 * creation and update times.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record EanRequisitionRow(int Id, DateTimeOffset? CreatedAt, string State, DateTimeOffset? SentAt, string Delivery, string Error);
public sealed record EntityNoteItem(int Id, string Subject, string Text, DateTimeOffset? At, DateTimeOffset? CreatedAt = null, DateTimeOffset? UpdatedAt = null);
