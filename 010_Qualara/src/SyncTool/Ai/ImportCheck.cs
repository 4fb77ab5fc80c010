namespace Qualara.SyncTool.Ai
{
    /// <summary>Whether a finance-check line agrees with the source system, roughly agrees, differs, or is neutral.</summary>
    public enum ImportCheck
    {
        /// <summary>
        /// The default for an unset line; it differs from Neutral, which says the check does not
        /// apply.
        /// </summary>
        None,
        /// <summary>Matches what the source system does.</summary>
        Agrees,
        /// <summary>Close but not identical.</summary>
        Roughly,
        /// <summary>Does not match the source system.</summary>
        Differs,
        /// <summary>The check is simply not applicable here.</summary>
        Neutral,
    }
}
