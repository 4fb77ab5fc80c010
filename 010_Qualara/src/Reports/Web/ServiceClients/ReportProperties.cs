/*
 * Flag bits that choose which report parts to include. Basic is 0, so Tags | FilesContent is 0x05
 * and All is 0x07.
 */
#nullable enable

using System;

namespace Qualara.Reports.Web.ServiceClients
{
    [Flags]
    public enum ReportProperties
    {
        Basic = 0x00,
        Tags = 0x01,
        FilesWithParameters = 0x02,
        FilesContent = 0x04,
        All = Basic | Tags | FilesWithParameters | FilesContent
    }
}
