/*
 * Bit flags that choose which attachment sources to check. Combine them with |, for example 2 | 4
 * gives 6.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    [Flags]
    public enum AppendixAttachmentExistenceOptions
    {
        None = 0, //No options.
        NoAttachments = 1,
        AppendixAttachments = 2,
        AppendixSourceAttachments = 4,
        EntityNoteAttachments = 8
    }
}
