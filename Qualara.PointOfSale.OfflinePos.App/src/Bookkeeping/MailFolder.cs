namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The inbox's folders: mails still to handle, handled ones and discarded ones.</summary>
public enum MailFolder
{
    Open,
    Completed,
    Discarded,
}
