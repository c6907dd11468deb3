/*
 * Gathers process-wide state and helpers for showing and printing EMF data. EMFHelper keeps
 * instrument identity, print options, the EMF XML and notes in static fields. It also turns a
 * count of seconds into localized readable text and picks the longest of four strings.
 * ReportTitle, EMFReportTable and TableFormat only store title, table and font settings, and a
 * table refers to its TableFormat.
 */
#pragma warning disable

using System.Windows.Forms;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

/// <summary>
/// Helper Class with utility functions used in EMF UI as well as print report module.
/// </summary>
/// 
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    static internal class EMFHelper
    {
        //identifiers
        internal static string InstrumentConnectionAddress;
        /// <summary>
        /// These fields are static, so one value is shared by every user of EMFHelper in the
        /// process until something overwrites it.
        /// </summary>
        internal static string InstrumentType;
        internal static string InstrumentSerialNumber;

        //This tells that we want to print only emfs
        internal static bool optionEMF = false;
        internal static bool optionEMFUserAction = false;
        internal static bool optionBoth = false;

        /// <summary>
        /// EmfXmlString and Notes start as null, and readers see null until they are assigned.
        /// </summary>
        internal static string EmfXmlString = null;
        internal static string Notes = null;

        /// <summary>
        /// Chooses one branch by magnitude. It always writes the largest unit, then each smaller
        /// unit only when non-zero, joined by commas and followed by its resource text. An input of
        /// 0 gives 0 with the seconds text.
        /// </summary>
        internal static string ConvertSeconds(uint seconds)
        {
            string time = string.Empty;
            if (seconds < 60)
            {
                time = seconds.ToString() + " " + EMFPrintReport.Resource.Seconds;
                return time;
            }
            else if (seconds < 3600)
            {
                // 125 gives min 2 and sec 5, so the text is 2 minutes, 5 seconds; 120 stops after
                // the minutes part.
                int min = (int)seconds / 60;
                int sec = (int)seconds % 60;
                
                time = min.ToString() + " " + EMFPrintReport.Resource.Minutes;
                time = (sec != 0 ? time + ", " + sec.ToString() + " " + EMFPrintReport.Resource.Seconds : time);

                return time;
            }
            else if (seconds < 60 * 24 * 60)
            {
                // The bound 60 * 24 * 60 is 86400, one day. 3725 gives hour 1 and a remainder of
                // 125, which splits into 2 minutes and 5 seconds.
                int hour = (int)seconds / 3600;
                int hourMin = (int)seconds % 3600;
                int min = hourMin / 60;
                int sec = hourMin % 60;

                time = hour.ToString() + " " + EMFPrintReport.Resource.Hours;
                time = (min != 0 ? time + ", " + min.ToString() + " " + EMFPrintReport.Resource.Minutes : time);
                time = (sec != 0 ? time + ", " + sec.ToString() + " " + EMFPrintReport.Resource.Seconds : time);

                return time;
            }
            else if (seconds < 31536000)
            {
                // The bound 31536000 is 365 days of seconds, the span this code takes as a year.
                int days = (int)seconds / (60 * 60 * 24);
                int daysHour = (int)seconds % (60 * 60 * 24);
                int hour = daysHour / 3600;
                // 86400 is a multiple of 3600, so subtracting it leaves hourMin equal to seconds %
                // 3600. For example, 90061 gives days 1, hour 1 and hourMin 61, so 1 minute and 1
                // second.
                int hourMin = ((int)seconds - 60 * 24 * 60) % 3600;
                int min = hourMin / 60;
                int sec = hourMin % 60;

                time = days.ToString() + " " + EMFPrintReport.Resource.Days;
                time = (hour != 0 ? time + ", " + hour.ToString() + " " + EMFPrintReport.Resource.Hours : time);
                time = (min != 0 ? time + ", " + min.ToString() + " " + EMFPrintReport.Resource.Minutes : time);
                time = (sec != 0 ? time + ", " + sec.ToString() + " " + EMFPrintReport.Resource.Seconds : time);

                return time;
            }
            else
            {
                // Years are whole 365-day spans with no leap-day adjustment. 31539661 gives 1
                // year, leaves the zero days out of the text, then adds 1 hour, 1 minute and 1
                // second.
                int years = (int)seconds / (31536000);
                int yearsDays = (int)seconds % (31536000);

                int days = yearsDays / (60 * 60 * 24);
                int daysHour = yearsDays % (60 * 60 * 24);
                int hour = daysHour / 3600;
                int hourMin = ((int)seconds - 60 * 24 * 60) % 3600;
                int min = hourMin / 60;
                int sec = hourMin % 60;
                time = years.ToString() + EMFPrintReport.Resource.Years;
                time = (days != 0 ? time + ", " + days.ToString() + " " + EMFPrintReport.Resource.Days : time);
                time = (hour != 0 ? time + ", " + hour.ToString() + " " + EMFPrintReport.Resource.Hours : time);
                time = (min != 0 ? time + ", " + min.ToString() + " " + EMFPrintReport.Resource.Minutes : time);
                time = (sec != 0 ? time + ", " + sec.ToString() + " " + EMFPrintReport.Resource.Seconds : time);
                return time;
            }
        }

        /// <summary>
        /// Returns the longest of the four strings using one bubble pass that carries the longer
        /// string of each neighbouring pair toward the end. On equal lengths the earlier string
        /// moves on, so the first of several longest strings wins. Only the local array is
        /// reordered, and a null argument throws on Length.
        /// </summary>
        internal static string GetLongText(string textName, string textValue, string textWarning, string textServiceDue)
        {
            string ret = string.Empty;
            string[] fieldsToBeWrite = { textName, textValue, textWarning, textServiceDue };
            // For ("Jet", "1200", "Warning", "Due"), with lengths 3, 4, 7 and 3, there is no swap
            // at i 1 or 2. The swap at i 3 puts "Warning" last, and that string is returned.
            for (int i = 1; i < fieldsToBeWrite.Length; i++)
            {
                if (fieldsToBeWrite[i - 1].Length >= fieldsToBeWrite[i].Length)
                {
                    ret = fieldsToBeWrite[i - 1];
                    fieldsToBeWrite[i - 1] = fieldsToBeWrite[i];
                    fieldsToBeWrite[i] = ret;
                }
            }
            return fieldsToBeWrite[fieldsToBeWrite.Length - 1];
        }
     
    }

    /// <summary>
    /// Holds a report title and its font name and size, all as strings with no checks.
    /// </summary>
    internal class ReportTitle
    {
        private string title;
        private string titleFont;
        private string titleFontSize;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }

        public string TitleFontSize
        {
            get { return titleFontSize; }
            set { titleFontSize = value; }
        }
    }

    /// <summary>
    /// Describes one report table by id and title key, with title font, border visibility and a
    /// TableFormat that stays null until assigned.
    /// </summary>
    internal class EMFReportTable
    {
        private string id;
        private string titleKey;
        private string titleFont;
        private string titleFontSize;
        private bool isBorderVisible;
        private TableFormat tableFormat;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string TitleKey
        {
            get { return titleKey; }
            set { titleKey = value; }
        }

        public string TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }

        public string TitleFontSize
        {
            get { return titleFontSize; }
            set { titleFontSize = value; }
        }

        public bool IsBorderVisible
        {
            get { return isBorderVisible; }
            set { isBorderVisible = value; }
        }

        internal TableFormat ReportTableFormat
        {
            get { return tableFormat; }
            set { tableFormat = value; }
        }
    }

    /// <summary>
    /// Keeps the header and body font name, size and style for a table, each as an unchecked
    /// string.
    /// </summary>
    internal class TableFormat
    {
        private string headerFont;
        private string headerFontSize;
        private string headerFontStyle;
        private string textFont;
        private string textFontSize;
        private string textFontStyle;

        public string HeaderFont
        {
            get { return headerFont; }
            set { headerFont = value; }
        }

        public string HeaderFontSize
        {
            get { return headerFontSize; }
            set { headerFontSize = value; }
        }

        public string HeaderFontStyle
        {
            get { return headerFontStyle; }
            set { headerFontStyle = value; }
        }

        public string TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        public string TextFontSize
        {
            get { return textFontSize; }
            set { textFontSize = value; }
        }

        public string TextFontStyle
        {
            get { return textFontStyle; }
            set { textFontStyle = value; }
        }
    }
}
