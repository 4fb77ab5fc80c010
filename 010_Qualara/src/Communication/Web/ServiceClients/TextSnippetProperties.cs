/*
 * Flag set for selecting text snippet parts: Basic is 1 and Resources is 2, so both together give
 * 3.
 */
using System;

namespace Qualara.Communication.Web.ServiceClients
{
    [Flags]
    public enum TextSnippetProperties
    {
        Basic = 1,
        Resources = 1 << 1
    }
}
