namespace Qualara.SyncTool.Ai
{
    // Sum of postings per account group.
    public sealed record AccountGroupSum(
        string SystemName,
        string DisplayName,
        string Category,
        int AccountCount,
        decimal Sum);

    // A posting account that is not placed in any group.
    public sealed record UnmappedAccount(
        int Number,
        string Name,
        string Kind,
        decimal Balance);
}
