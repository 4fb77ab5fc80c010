/*
 * Gathers what a screen needs for one tag's report preferences within an organizational unit:
 * reports grouped for email, Excel and PDF, flags for each output, the print model, a state and
 * the tag. The constructor creates the three report lists empty. PrintModel, State and Tag are
 * left unset until a caller assigns them.
 */
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.System;
using Qualara.Reports.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
    public class TagPreferencesModel
    {
        public IList<Report> EmailReports { get; set; }

        public IList<Report> ExelReports { get; set; }

        public bool IsEmailSendPossible { get; set; }

        public bool IsExelDownloadPossible { get; set; }

        public bool IsPdfDownloadPossible { get; set; }

        public bool IsPrintPossible { get; set; }

        public int OrganizationalUnitId { get; set; }

        public IList<Report> PdfReports { get; set; }

        public TagPreferencesPrintModel PrintModel { get; set; }

        public TagPreferencesState State { get; set; }

        public Tag Tag { get; set; }

        public TagPreferencesModel()
        {
            this.EmailReports = new List<Report>();
            this.ExelReports = new List<Report>();
            this.PdfReports = new List<Report>();
        }
    }
}
