namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// This is a Flags enum, but Lines = 1 and Draft = 2 come from implicit numbering. Any member
/// appended after Draft would get 3 and overlap both bits.
/// </summary>
[Flags]
public enum RecurringAppendixTemplateProperties
{
    None = 0,
    Lines,
    Draft,
}
