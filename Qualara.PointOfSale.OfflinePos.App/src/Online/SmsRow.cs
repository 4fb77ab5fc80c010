namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One SMS as shown in the SMS archive.
/// </summary>
public sealed record SmsRow(int Id, int? ExternalId, DateTimeOffset CreatedAt,
    string Phone, string Text, string Status, bool CanResend, bool IsResent);

/// <summary>One sent e-mail, as the e-mail archive shows it.</summary>
public sealed record SentMailRow(DateTimeOffset At, string Recipients, string Subject,
    string Status, string? Error);
