/*
 * Prints a multi-section report for one instrument through System.Drawing.Printing: a centred
 * report title followed by the tables listed in an XML layout template (instrument information,
 * counter table, user actions, notes, signature). PrintEMFReport stores the instrument details in
 * the static EMFHelper fields, shows the notes dialog and, if it is accepted, PrintReport parses
 * the counter XML, loads the template and starts printing. On the first PrintPage call the whole
 * layout is run once without output to count the pages, and the progress state is then reset. Each
 * page then runs DoPrintingWork, which walks the template tables with a shared vertical cursor. A
 * section that runs out of room sets HasMorePages and leaves flags, counts or a text offset in
 * fields, so the next page resumes where it stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Resources;
using System.Xml;

using Agilent.Analytical.GC7890.Driver.EMFNameSpace.EMFPrintReport;
using Agilent.Analytical.WS7890.Client;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Owns the PrintDocument and the fonts built from the template, so Dispose must be called when
    /// the report is no longer needed. One instance keeps its paging state between PrintPage calls,
    /// so a print job must run to its end before this state is reused.
    /// </summary>
    public class EMFReport : IDisposable
    {
        /// <summary>
        /// The margin and size fields are copied from MarginBounds at the start of every page. All
        /// layout checks compare the cursor with bottomMargin.
        /// </summary>
        private int leftMargin;
        private int rightMargin;
        private int topMargin;
        private int bottomMargin;
        private int width;
        private int height;
        /// <summary>
        /// The drawing cursor. DoPrintingWork resets it to the top-left margin on each page, and
        /// every Print method advances currentY by what it drew.
        /// </summary>
        private int currentX;
        private int currentY;
        /// <summary>
        /// Row height of the counter table header and of the vertical rule offset. It is in the
        /// Graphics page units, which are hundredths of an inch once the Unix transform is applied.
        /// </summary>
        private int lineSpacing = 20;
        /// <summary>
        /// Gap between sections, and the row height used for instrument information and the
        /// signature box.
        /// </summary>
        private int doubleLineSpacing = 40;
        private PrintDocument prnDocument;
        private Font titleFont;
        private Font tabletitleFont;
        private Font tableDataFont;
        private Font tableHeaderFont;
        /// <summary>
        /// Number of counter entries already drawn on earlier pages. PrintEMFCounterInformation
        /// skips this many entries before it draws.
        /// </summary>
        private int printedEMFs;
        /// <summary>
        /// The printed* flags record sections that are finished, so later pages skip them. They are
        /// reset only on the first PrintPage of a job.
        /// </summary>
        private bool printedReportTitle;
        private bool printedInstrumentInformation;
        private bool printedInstrumentInformationTitle;
        private bool printedEMF;
        private bool printedEMFTitle;
        private bool printedNotes;
        /// <summary>
        /// Character offset into EMFHelper.Notes where the next page's notes text starts.
        /// </summary>
        private int printedNotesLength;
        private bool printedSignature;
        /// <summary>
        /// Set by BeginPrint so that the first PrintPage of each job counts pages and resets
        /// progress before drawing.
        /// </summary>
        private bool m_firstTime;

        //Action
        private int printedEMFUserActionCount;
        /// <summary>
        /// True once every user action has been drawn or there were none to draw.
        /// </summary>
        private bool printedEMFUserAction;
        private bool printedEMFUserActionTitle;
        /// <summary>
        /// List passed in by PrintEMFReport. It may be null when the overload without actions is
        /// used; in that case the user action table draws only its title.
        /// </summary>
        List<UserAction> userActions = new List<UserAction>();

        /// <summary>
        /// Set by a section that drew on the current page, so PrintTables adds a section gap after
        /// it. The signature never sets it.
        /// </summary>
        private bool printedOnAPage;
        /// <summary>
        /// Holds the layout template. The root carries the report title attributes and a Tables
        /// element whose children are drawn in document order.
        /// </summary>
        XmlDocument document = new XmlDocument();
        /// <summary>
        /// Counter entries parsed from EMFHelper.EmfXmlString just before printing.
        /// </summary>
        private EMFListHolder listHolder;
        /// <summary>
        /// Unit metadata keyed by EMFWrapper.generateHashCode(device id, counter id). The counter
        /// table reads it for numeric and merit or tune entries.
        /// </summary>
        public Dictionary<int, _EMF_MetaData> MetaData { get; set; }
        private SolidBrush BlackBrush = new SolidBrush(Color.Black);
        // On Unix the text of a cell is drawn unclipped; on Windows it is clipped to its rectangle.
        private StringFormat cellFormat = (Environment.OSVersion.Platform == PlatformID.Unix) ? new StringFormat(StringFormatFlags.NoClip) : new StringFormat();

        /// <summary>
        /// Wires both print events. Print later raises BeginPrint once per job and PrintPage once
        /// per page.
        /// </summary>
        public EMFReport()
        {
            prnDocument = new PrintDocument();
            prnDocument.PrintPage += new PrintPageEventHandler(prnDocument_PrintPage);
            prnDocument.BeginPrint += new PrintEventHandler(prnDocument_BeginPrint);
        }

        /// <summary>
        /// Clears the document name, which the first page replaces with the page count, and arms
        /// the one-time setup for the job.
        /// </summary>
        void prnDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            prnDocument.DocumentName = string.Empty;
            m_firstTime = true;
        }

        /// <summary>
        /// Runs once per page. It loads the margins, does the first-page page count and reset, then
        /// draws the page.
        /// </summary>
        void prnDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Mono reuses one Graphics for every page and draws text in points but lines and fills in
            // page units (1/100 inch). On each page this sets the page unit to points and the scale
            // from hundredths of an inch to points anew, so text, lines and fills come out at one
            // scale and the margin bounds below fit the paper.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                e.Graphics.ResetTransform();
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(72f / 100f, 72f / 100f);
            }
            // Read after the Unix transform so the bounds and all drawing share one coordinate
            // system.
            leftMargin = e.MarginBounds.Left;
            rightMargin = e.MarginBounds.Right;
            topMargin = e.MarginBounds.Top;
            bottomMargin = e.MarginBounds.Bottom;
            width = e.MarginBounds.Width;
            height = e.MarginBounds.Height;

            //One time initializations
            if (m_firstTime)
            {
                //Calculate no of pages
                var totalPages = CalculatePages(e);
                // Cleared before the reset so that later pages of the same job draw without
                // counting again.
                m_firstTime = false;

                // Progress left behind by the counting pass in CalculatePages is cleared here, so
                // the real first page starts again from the first table and first entry.
                printedEMFs = 0;
                printedReportTitle = false;
                printedInstrumentInformation = false;
                printedInstrumentInformationTitle = false;
                printedEMF = false;
                printedEMFTitle = false;
                printedNotes = false;
                printedNotesLength = 0;
                printedSignature = false;
                printedEMFUserActionCount = 0;
                printedEMFUserAction = false;
                printedEMFUserActionTitle = false;
                // The total page count found by the dry run is stored as the document name, for
                // example "3".
                prnDocument.DocumentName = totalPages.ToString();
            }

            // Draws the real first page on the same Graphics that the counting pass cleared.
            DoPrintingWork(e);
        }

        /// <summary>
        /// Lays out one page. The report title appears only on the page where it has not yet been
        /// printed, which is the first page.
        /// </summary>
        private void DoPrintingWork(PrintPageEventArgs e)
        {
            // Every page starts at the top-left corner of the margin bounds.
            currentX = leftMargin;
            currentY = topMargin;

            // When the title is drawn, a double line gap follows it before the first table.
            if (!printedReportTitle)
            {
                PrintReportTitle(e.Graphics);
                currentY += doubleLineSpacing;
            }
            // Cleared per page. PrintTables sets it when a section draws.
            printedOnAPage = false;
            PrintTables(e);
        }

        /// <summary>
        /// Counts pages by running the layout repeatedly on the first page's Graphics until no
        /// section asks for another page. Each loop consumes one page's worth of progress. The
        /// drawn output is then wiped with white, and HasMorePages is cleared so that the dry run's
        /// last answer does not leak into the real page.
        /// </summary>
        private int CalculatePages(PrintPageEventArgs e)
        {
            int PageCount = 0;
            do
            {
                // Cleared before each simulated page. A section that runs out of room sets it
                // again, which keeps the loop going.
                e.HasMorePages = false;
                DoPrintingWork(e);
                PageCount++;
            }
            while (e.HasMorePages);
            // Removes everything the dry run drew before the real first page is drawn onto the
            // same surface.
            e.Graphics.Clear(Color.White);
            e.HasMorePages = false;
            return PageCount;
        }

        /// <summary>
        /// Walks the template's table nodes in order and dispatches each by its Id. An unfinished
        /// section that requested a new page stops the walk, so later tables wait for the next
        /// page.
        /// </summary>
        private void PrintTables(PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // Fills in the static option flags before deciding which optional tables to draw.
            SetDefaultReportOptionTypeIfNotProvided();

            // The template must contain a Tables element under the root, or the foreach below
            // fails on null.
            XmlNode tableCollectionNode = document.DocumentElement.SelectSingleNode("Tables");
            EMFReportTable reportTable;

            // Table nodes with an Id not handled by the switch are still read and get fonts
            // loaded, but draw nothing.
            foreach (XmlNode table in tableCollectionNode.ChildNodes)
            {
                reportTable = GetReportTable(table);
                // New fonts are built for every table on every page. The fonts already stored are
                // disposed and replaced.
                LoadTableFont(reportTable);
                // Titles for the instrument and counter tables are drawn here once per job. The
                // user action and notes methods draw their own titles.
                switch (reportTable.Id)
                {
                    case "InstrumentInformation":
                        if (!printedInstrumentInformation)
                        {
                            //Print Title
                            if (!printedInstrumentInformationTitle)
                            {
                                g.DrawString(reportTable.TitleKey, tabletitleFont, BlackBrush, currentX, currentY);
                                currentY += doubleLineSpacing;
                                printedInstrumentInformationTitle = true;
                            }
                            PrintInstrumentInformation(reportTable, e.Graphics);
                            printedInstrumentInformation = true;
                            printedOnAPage = true;
                        }
                        break;
                    case "EMFCounter":
                        // When optionEMF is false the counter table is skipped entirely, and
                        // printedEMF stays false.
                        if (EMFHelper.optionEMF && !printedEMF)
                        {
                            //Print Title
                            if (!printedEMFTitle)
                            {
                                g.DrawString(reportTable.TitleKey, tabletitleFont, BlackBrush, currentX, currentY);
                                currentY += doubleLineSpacing;
                                printedEMFTitle = true;
                            }
                            // Returns false if the entries ran past the bottom margin. The title
                            // flag stays set, so the continuation page shows only the column
                            // header and the remaining rows.
                            printedEMF = PrintEMFCounterInformation(reportTable, e.Graphics, e);
                            printedOnAPage = true;
                        }
                        break;
                    case "EMFUserAction":
                        // Drawn only when the user action option is on. The method checks room for
                        // its title and first row itself.
                        if (EMFHelper.optionEMFUserAction && !printedEMFUserAction)
                        {
                            printedEMFUserAction = PrintEMFUserAction(reportTable, e.Graphics, e);
                            printedOnAPage = true;
                        }
                        break;
                    case "Notes":
                        if (!printedNotes)
                        {
                            printedNotes = PrintNotes(reportTable, e.Graphics, e);
                            printedOnAPage = true;
                        }
                        break;
                    case "Signature":
                        // The signature does not set printedOnAPage, so no trailing gap follows
                        // it.
                        if (!printedSignature)
                        {
                            printedSignature = PrintSignature(reportTable, e.Graphics, e);
                        }
                        break;
                }
                // Stops the table walk when another page was requested while any of these sections
                // is still unfinished. The remaining tables, including the one that asked, are
                // handled on the next PrintPage call.
                if ((!printedEMF && e.HasMorePages) || (!printedNotes && e.HasMorePages) || (!printedSignature && e.HasMorePages) || (!printedEMFUserAction && e.HasMorePages))
                {
                    break;
                }
                // Adds a gap after each table only once some section has drawn on this page.
                if (printedOnAPage)
                {
                    currentY += doubleLineSpacing;
                }
            }
        }

        /// <summary>
        /// Draws the user action list as a bullet column and a wrapped text column. It returns
        /// false with HasMorePages set when there is no room, and printedEMFUserActionCount lets
        /// the next page skip actions already drawn.
        /// </summary>
        private bool PrintEMFUserAction(EMFReportTable reportTable, Graphics graphics, PrintPageEventArgs e)
        {
            // Requires room for the title, a gap and one data line below the cursor. Otherwise the
            // whole section moves to the next page.
            if (currentY + tabletitleFont.Height + doubleLineSpacing + tableDataFont.Height < bottomMargin)
            {
                if (!printedEMFUserActionTitle)
                {
                    graphics.DrawString(reportTable.TitleKey, tabletitleFont, BlackBrush, currentX, currentY);
                    currentY += doubleLineSpacing;
                    printedEMFUserActionTitle = true;
                }

                // The single byte is decoded with code page 1252 and drawn in the bullet column
                // before each action.
                byte[] charsBytes = new byte[] { 0x95 };
                string Bullets = Encoding.GetEncoding(1252).GetString(charsBytes);

                int i = 0;
                // A null or empty list draws the title only and counts as finished.
                if (userActions != null)
                {
                    if (userActions.Count > 0)
                    {
                        foreach (UserAction action in userActions)
                        {
                            // Checked before each action. An action whose top is at or below the
                            // margin goes to the next page together with all that follow it.
                            if (currentY >= bottomMargin)
                            {
                                e.HasMorePages = true;
                                return false;
                            }
                            // Skips the actions already drawn on earlier pages. On a continuation
                            // page the title is not redrawn, because its flag stays set.
                            if (i < printedEMFUserActionCount && printedEMFUserActionCount > 0)
                            {
                                i++;
                                continue;
                            }

                            float rowHeight = 0;
                            string msg = action.ReportString();

                            // Text is wrapped to the text column width, which is the page width
                            // minus one sixteenth. For example, width 650 gives a 40-unit bullet
                            // column and a 610-unit text column.
                            SizeF textSize = graphics.MeasureString(msg, tableDataFont, width - (width / 16));
                            // The line count is estimated by dividing the measured height by the
                            // font height. For example, 45 / 15 rounds to 3 lines.
                            int lines = (int)Math.Round(textSize.Height / tableDataFont.Height);

                            int padding = 5;
                            // Multi-line text gets its height plus 5 units of padding. A single
                            // line gets double its height, so 15 becomes 30.
                            if (lines > 1)
                            {
                                rowHeight = textSize.Height + padding;
                            }
                            else
                            {
                                rowHeight = textSize.Height * 2;
                            }

                            //Bullets
                            RectangleF rectBullets = new RectangleF(currentX + (width / 16) / 2, currentY, (width / 16), rowHeight);
                            // The bullet rectangle starts half a bullet column in from the margin.
                            // With width 650 that is x + 20, with a width of 40.
                            graphics.DrawString(Bullets, tableHeaderFont, BlackBrush, rectBullets, cellFormat);

                            //Text
                            RectangleF rect = new RectangleF(currentX + (width / 16), currentY, width - (width / 16), rowHeight);
                            // Text starts right after the bullet column, at x + width/16.
                            graphics.DrawString(msg, tableDataFont, BlackBrush, rect, cellFormat);

                            // Counted as soon as an action is drawn, so a later page resumes after
                            // it.
                            printedEMFUserActionCount++;
                            i++;
                            currentY += (int)rowHeight;
                        }
                    }
                }
                // All actions were drawn, so the section is finished.
                return true;
            }
            // Not enough room even for the title and first row. Nothing was drawn, and the next
            // page tries again from the top.
            e.HasMorePages = true;
            return false;
        }

        /// <summary>
        /// Changes the static EMFHelper options, so the defaults stay set after this job.
        /// </summary>
        private void SetDefaultReportOptionTypeIfNotProvided()
        {
            // With no option chosen, only the counter table is printed.
            if (!EMFHelper.optionEMF && !EMFHelper.optionEMFUserAction && !EMFHelper.optionBoth)
            {
                EMFHelper.optionEMF = true;
                return;
            }
            // optionBoth turns on both the counter table and the user action list.
            if (EMFHelper.optionBoth)
            {
                EMFHelper.optionEMF = true;
                EMFHelper.optionEMFUserAction = true;
            }
        }

        /// <summary>
        /// Rebuilds the three table fonts from the table's template values, after disposing the
        /// previous set. The null check on tableDataFont stands for all three, since they are
        /// always created together.
        /// </summary>
        private void LoadTableFont(EMFReportTable reportTable)
        {
            if (tableDataFont != null)
            {
                tabletitleFont.Dispose();
                tableHeaderFont.Dispose();
                tableDataFont.Dispose();
            }
            // Sizes are converted with Convert.ToInt32, so the template must give whole-number
            // strings. LoadTableFont uses fixed styles, not the style strings read by
            // GetReportTable.
            tabletitleFont = new Font(reportTable.TitleFont, Convert.ToInt32(reportTable.TitleFontSize), FontStyle.Bold | FontStyle.Underline);
            tableHeaderFont = new Font(reportTable.ReportTableFormat.HeaderFont, Convert.ToInt32(reportTable.ReportTableFormat.HeaderFontSize), FontStyle.Bold);
            tableDataFont = new Font(reportTable.ReportTableFormat.TextFont, Convert.ToInt32(reportTable.ReportTableFormat.TextFontSize), FontStyle.Regular);
        }

        /// <summary>
        /// Replaces any earlier template contents with the layout from
        /// EMFUtility.ReportFormatTemplate.
        /// </summary>
        private void LoadReportFormatTemplate()
        {
            document.LoadXml(EMFUtility.ReportFormatTemplate);
        }

        /// <summary>
        /// Draws the signature caption in a box one double line tall after a double line gap. It
        /// needs room for both below the cursor, or it asks for another page.
        /// </summary>
        private bool PrintSignature(EMFReportTable reportTable, Graphics graphics, PrintPageEventArgs e)
        {
            // Room check for the gap (40) plus the box (40). For example, the cursor must be more
            // than 80 units above the bottom margin.
            if (currentY + doubleLineSpacing + doubleLineSpacing < bottomMargin)
            {
                currentY += doubleLineSpacing;
                RectangleF rect = new RectangleF(currentX, currentY, width, doubleLineSpacing);
                graphics.DrawString(Resource.SignatureTitle, tableDataFont, BlackBrush, rect, cellFormat);
                // The transparent pen leaves the box outline invisible.
                graphics.DrawRectangle(Pens.Transparent, Rectangle.Round(rect));
                return true;
            }
            e.HasMorePages = true;
            return false;
        }

        /// <summary>
        /// Measures the notes not yet printed at full width first, so the title, a gap and the
        /// rest of the notes text must fit on this page. Notes too tall for a page that starts with
        /// them are split: the part that fits is printed and the rest goes on the next page.
        /// </summary>
        private bool PrintNotes(EMFReportTable reportTable, Graphics graphics, PrintPageEventArgs e)
        {
            // Only the part of the notes not yet printed is measured and drawn.
            string notes = EMFHelper.Notes.Substring(printedNotesLength);
            // fitted defaults to the whole remaining text, so the drawing branch prints everything
            // unless the clipped measurement below lowers it.
            int fitted = notes.Length, lines;
            SizeF noteStrLength = graphics.MeasureString(notes, tableDataFont, width);
            // Splitting is tried only on a page that starts with the notes, because text that does
            // not fit elsewhere is first moved to a fresh page. The clipped box height is the room
            // left after the title line, the gap and one spare unit, and MeasureString returns how
            // many characters fit in it.
            if (currentY == topMargin && currentY + tableDataFont.Height + doubleLineSpacing + noteStrLength.Height >= bottomMargin)
                noteStrLength = graphics.MeasureString(notes, tableDataFont, new SizeF(width, bottomMargin - currentY - tableDataFont.Height - doubleLineSpacing - 1), cellFormat, out fitted, out lines);
            // Draws either when part of the text fits on a fresh page or when the whole rest fits
            // here. Otherwise it falls through and asks for a new page without drawing.
            if (fitted < notes.Length || currentY + tableDataFont.Height + doubleLineSpacing + noteStrLength.Height < bottomMargin)
            {
                RectangleF rect = new RectangleF(currentX, currentY, width, tableDataFont.Height);
                graphics.DrawString(reportTable.TitleKey, tabletitleFont, BlackBrush, rect, cellFormat);
                currentY += doubleLineSpacing;
                RectangleF notesRect = new RectangleF(currentX, currentY, width, noteStrLength.Height);
                // The title is drawn again on every page that continues the notes.
                graphics.DrawString(notes.Substring(0, fitted), tableDataFont, BlackBrush, notesRect, cellFormat);
                graphics.DrawRectangle(Pens.Transparent, Rectangle.Round(notesRect));
                currentY += Convert.ToInt32(noteStrLength.Height);
                // Advances the resume offset by the characters drawn. For example, 1200 characters
                // with 800 fitted leaves the next page starting at 800.
                printedNotesLength += fitted;
                // Text is still left after a split, so another page is requested.
                if (printedNotesLength < EMFHelper.Notes.Length)
                {
                    e.HasMorePages = true;
                    return false;
                }
                return true;
            }
            // The notes do not fit here and this is not a page that starts with them, so the whole
            // block moves to the next page.
            e.HasMorePages = true;
            return false;
        }

        /// <summary>
        /// Copies one table node's attributes and its TableFormat child into an EMFReportTable.
        /// Every attribute read here must be present, because .Value is taken directly.
        /// </summary>
        private EMFReportTable GetReportTable(XmlNode table)
        {
            EMFReportTable reportTable = new EMFReportTable();
            // Id selects the branch in PrintTables.
            reportTable.Id = table.Attributes["Id"].Value;
            reportTable.IsBorderVisible = Convert.ToBoolean(table.Attributes["IsBorderVisible"].Value);
            // A non-empty Title attribute is used as a resource key, and the looked-up text
            // becomes the title that is drawn.
            reportTable.TitleKey = string.IsNullOrEmpty(table.Attributes["Title"].Value) ? string.Empty : Resource.ResourceManager.GetString(table.Attributes["Title"].Value);
            reportTable.TitleFont = table.Attributes["TitleFont"].Value;
            reportTable.TitleFontSize = table.Attributes["TitleFontSize"].Value;
            // TableFormat holds the header and text font settings that LoadTableFont uses.
            XmlNode tableFormatNode = table.SelectSingleNode("TableFormat");

            reportTable.ReportTableFormat = new TableFormat();
            reportTable.ReportTableFormat.HeaderFont = tableFormatNode.Attributes["HeaderFont"].Value;
            reportTable.ReportTableFormat.HeaderFontSize = tableFormatNode.Attributes["HeaderFontSize"].Value;
            reportTable.ReportTableFormat.HeaderFontStyle = tableFormatNode.Attributes["HeaderFontStyle"].Value;
            reportTable.ReportTableFormat.TextFont = tableFormatNode.Attributes["TextFont"].Value;
            reportTable.ReportTableFormat.TextFontSize = tableFormatNode.Attributes["TextFontSize"].Value;
            reportTable.ReportTableFormat.TextFontStyle = tableFormatNode.Attributes["TextFontStyle"].Value;

            return reportTable;
        }

        /// <summary>
        /// Builds the title font from the template root and draws the title text centred between
        /// the margins on the current line.
        /// </summary>
        private void PrintReportTitle(Graphics graphics)
        {
            ReportTitle reportTitle = new ReportTitle();
            // As with the table titles, a non-empty Title attribute is used as a resource key.
            reportTitle.Title = string.IsNullOrEmpty(document.DocumentElement.Attributes["Title"].Value) ? string.Empty : Resource.ResourceManager.GetString(document.DocumentElement.Attributes["Title"].Value);
            reportTitle.TitleFont = document.DocumentElement.Attributes["TitleFont"].Value;
            reportTitle.TitleFontSize = document.DocumentElement.Attributes["TitleFontSize"].Value;

            titleFont = new Font(reportTitle.TitleFont, Convert.ToInt32(reportTitle.TitleFontSize), FontStyle.Bold);

            // The measured width centres the title: for example, width 650 and title width 250
            // place it at currentX + 200.
            int titleheight = Convert.ToInt32(titleFont.GetHeight(graphics));
            int titlelength = (int)graphics.MeasureString(reportTitle.Title, titleFont).Width;

            //Calculate Center of page to print title
            int center = currentX + (width - titlelength) / 2;
            //dont want title printed again for next page
            graphics.DrawString(reportTitle.Title, titleFont, BlackBrush, center, currentY);

            // Set once the title is drawn, so DoPrintingWork skips it on later pages. BeginPrint
            // does not clear this flag, and the first-page reset does.
            printedReportTitle = true;
        }

        /// <summary>
        /// Draws a fixed grid of three rows and two columns: a label from the resources in the left
        /// half and the instrument value in the right half.
        /// </summary>
        private void PrintInstrumentInformation(EMFReportTable reportTable, Graphics graphics)
        {
            // Rows are type, serial number and connection address, in that order.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    string InstrumentInformationData = string.Empty;
                    switch (i)
                    {
                        case 0:
                            if (j == 0)
                            {
                                InstrumentInformationData = Resource.InstrumentTypeTitle;
                            }
                            else
                            {
                                InstrumentInformationData = EMFHelper.InstrumentType;
                            }
                            break;
                        case 1:
                            if (j == 0)
                            {
                                InstrumentInformationData = Resource.InstrumentSerialNumberTitle;
                            }
                            else
                            {
                                InstrumentInformationData = EMFHelper.InstrumentSerialNumber;
                            }
                            break;
                        case 2:
                            if (j == 0)
                            {
                                InstrumentInformationData = Resource.InstrumentConnectionAddress;
                            }
                            else
                            {
                                InstrumentInformationData = EMFHelper.InstrumentConnectionAddress;
                            }
                            break;
                    }

                    // Each cell is half the width and one double line tall. With width 650, the
                    // value column starts at currentX + 325.
                    RectangleF InstrumentInformationReportRect = new RectangleF(currentX + j * (width / 2), currentY, width / 2, doubleLineSpacing);
                    graphics.DrawString(InstrumentInformationData, tableDataFont, BlackBrush, InstrumentInformationReportRect, cellFormat);
                    // The transparent pen leaves the cell outline invisible.
                    graphics.DrawRectangle(Pens.Transparent, Rectangle.Round(InstrumentInformationReportRect));
                }
                currentY += doubleLineSpacing;

            }
        }

        /// <summary>
        /// Draws the counter table: a shaded four-column header, then one row per counter entry
        /// with name, value, warning threshold and error threshold. It returns false with
        /// HasMorePages set when entries remain, and printedEMFs lets the next page skip the rows
        /// already drawn. The header is redrawn at the top of every page this method runs on.
        /// </summary>
        private bool PrintEMFCounterInformation(EMFReportTable reportTable, Graphics graphics, PrintPageEventArgs e)
        {

            string emfColumnNameHeader = string.Empty;
            //header start
            for (int i = 0; i < 1; i++)
            {
                // The four header columns are each width/4 wide. With width 650 they are 162 units
                // wide, starting at x, x+162, x+324 and x+486.
                for (int j = 0; j < 4; j++)
                {
                    emfColumnNameHeader = string.Empty;
                    switch (j)
                    {
                        case 0:
                            emfColumnNameHeader = Resource.CounterTableNameHeader;
                            break;
                        case 1:
                            emfColumnNameHeader = Resource.CounterTableValueHeader;
                            break;
                        case 2:
                            emfColumnNameHeader = Resource.CounterTableWarningHeader;
                            break;
                        case 3:
                            emfColumnNameHeader = Resource.CounterTableServiceDue;
                            break;
                    }

                    // The shaded rectangle is one unit wider than the column so adjacent fills
                    // meet without a gap. The text rectangle is offset 2 units inward.
                    RectangleF EmfCounterReportRectColor = new RectangleF(currentX + j * (width / 4), currentY, width / 4 + 1, lineSpacing);
                    RectangleF EmfCounterReportRect = new RectangleF(currentX + j * (width / 4) + 2, currentY + 2, width / 4, lineSpacing);
                    // Header cells are filled light blue before their text is drawn on top.
                    graphics.FillRectangle(Brushes.LightBlue, EmfCounterReportRectColor);
                    graphics.DrawString(emfColumnNameHeader, tableDataFont, BlackBrush, EmfCounterReportRect, cellFormat);
                }
                // Outlines the header row across the full width before the cursor moves below it.
                var headerRect = new Rectangle(currentX, currentY, width, lineSpacing);
                graphics.DrawRectangle(Pens.Black, headerRect);
                currentY += lineSpacing;
            }
            //header end
            int i1 = 0;
            string DeviceEMFName = string.Empty;
            string emfvalWithunit = string.Empty;
            string emfWarningThresholdWithunit = string.Empty;
            string emfErrorThresholdWithunit = string.Empty;
            string readablestr = string.Empty;
            int paddingheight = 5;
            // Top of the first data row on this page. The closing frame and the column rules are
            // measured from here.
            int rowsTop = currentY;
            _EMF_MetaData metaData = null;
            float rowHeight = 0f;
            // A missing or empty list leaves only the header on the page and counts as finished.
            if (listHolder != null)
            {
                if (listHolder.List != null)
                {
                    if (listHolder.List.Length > 0)
                    {
                        foreach (EMF emfs in listHolder.List)
                        {
                            emfvalWithunit = string.Empty;
                            emfWarningThresholdWithunit = string.Empty;
                            emfErrorThresholdWithunit = string.Empty;
                            // Checked before each entry. When the cursor has reached the margin,
                            // the rows drawn so far are framed and separated by three column rules
                            // that start at the header top, and then another page is requested.
                            if (currentY >= bottomMargin)
                            {
                                var emfColumnRectPartial = new RectangleF(currentX, rowsTop, width, currentY - rowsTop);
                                graphics.DrawRectangle(Pens.Black, Rectangle.Round(emfColumnRectPartial));
                                for (int index = 1; index <= 3; index++)
                                {
                                    graphics.DrawLine(Pens.Black, new PointF(currentX + index * (width / 4), rowsTop - lineSpacing), new PointF(currentX + index * (width / 4), currentY));
                                }
                                e.HasMorePages = true;
                                return false;
                            }
                            // Skips the entries drawn on earlier pages. After the skip, i1 only
                            // grows, so every later entry is drawn.
                            if (i1 < printedEMFs)
                            {
                                i1++;
                                continue;
                            }

                            // The first column text joins the device name and the counter name
                            // from EMFUtilityClass.
                            DeviceEMFName = EMFUtilityClass.getDeviceName(emfs.Id.Device_ID, emfs.Id.Device_ID_Label) + " " + EMFUtilityClass.getEMFName(emfs.Id.Device_ID, emfs.Id.EMF_ID, emfs.Id.EMF_ID_Label);

                            // The time-based types show durations. Their thresholds are converted
                            // to readable durations without unit text.
                            if (emfs.Id.Type == _EMF_Type.Maintenance || emfs.Id.Type == _EMF_Type.Service || emfs.Id.Type == _EMF_Type.Age || emfs.Id.Type == _EMF_Type.RunningTime)
                            {
                                //days since
                                string timeinText = null;
                                // Maintenance and Age values are seconds since 1970-01-01. The
                                // value shown is the time elapsed from that moment until the
                                // current UTC time; for example, 86400 means elapsed since
                                // 1970-01-02.
                                if (emfs.Id.Type == _EMF_Type.Maintenance || emfs.Id.Type == _EMF_Type.Age)
                                {
                                    //date
                                    uint baseSec = emfs.Value.UIntValue;
                                    DateTime baseDate = new DateTime(1970, 1, 1);
                                    baseDate = baseDate.AddSeconds(baseSec);
                                    TimeSpan val;
                                    val = DateTime.Now.ToUniversalTime() - baseDate;
                                    emfvalWithunit = TimeSpanExtention.ToReadableString(val, out timeinText);
                                    emfvalWithunit = emfvalWithunit + " " + timeinText;
                                }
                                else if (emfs.Id.Type == _EMF_Type.Service || emfs.Id.Type == _EMF_Type.RunningTime)
                                {
                                    //time
                                    TimeSpan val = new TimeSpan(0, 0, 0);
                                    // Service and RunningTime values are converted straight to a
                                    // duration by the helper instead of being compared with the
                                    // current time.
                                    val = TimeSpanExtention.getTimeSpanFromUInt(val, emfs.Value.UIntValue);
                                    emfvalWithunit = TimeSpanExtention.ToReadableString(val, out timeinText);
                                    emfvalWithunit = emfvalWithunit + " " + timeinText;
                                }

                                //WarningThreshold
                                if (emfs.WarningThreshold != null && emfs.WarningThreshold.Enable)
                                {
                                    // Disabled or missing thresholds leave their cell empty.
                                    TimeSpan val = new TimeSpan(0, 0, 0);
                                    val = TimeSpanExtention.getTimeSpanFromUInt(val, emfs.WarningThreshold.Value.UIntValue);
                                    emfWarningThresholdWithunit = TimeSpanExtention.ToReadableString(val);
                                }
                                else
                                {
                                    emfWarningThresholdWithunit = string.Empty;
                                }
                                //ErrorThreshold
                                if (emfs.ErrorThreshold != null && emfs.ErrorThreshold.Enable)
                                {
                                    TimeSpan val = new TimeSpan(0, 0, 0);
                                    val = TimeSpanExtention.getTimeSpanFromUInt(val, emfs.ErrorThreshold.Value.UIntValue);
                                    emfErrorThresholdWithunit = TimeSpanExtention.ToReadableString(val);
                                }
                                else
                                {
                                    emfErrorThresholdWithunit = string.Empty;
                                }

                            }
                            else if (emfs.Id.Type == _EMF_Type.Absolute || emfs.Id.Type == _EMF_Type.DeltaMax || emfs.Id.Type == _EMF_Type.DeltaMin
                                || emfs.Id.Type == _EMF_Type.Counter || emfs.Id.Type == _EMF_Type.Cycle || emfs.Id.Type == _EMF_Type.Multiplier)
                            {
                                // Numeric types show the first specified of double, int and uint,
                                // and fall back to the string value.
                                if (emfs.Value.DoubleValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.DoubleValue.ToString();
                                }
                                else if (emfs.Value.IntValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.IntValue.ToString();
                                }
                                else if (emfs.Value.UIntValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.UIntValue.ToString();
                                }
                                else
                                {
                                    emfvalWithunit = emfs.Value.StringValue;
                                }

                                // metaData is null if MetaData has no entry for this device and
                                // counter pair. MetaData is null unless the caller sets it.
                                MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                // A unit is appended only when metadata exists for the entry.
                                // Empty metadata units fall back to EMFUtility.Injection_Unit.
                                if (metaData != null)
                                {
                                    if (!string.IsNullOrEmpty(metaData.Units))
                                    {
                                        emfvalWithunit = emfvalWithunit + " " + metaData.Units;
                                    }
                                    else
                                    {
                                        emfvalWithunit = emfvalWithunit + " " + EMFUtility.Injection_Unit;
                                    }
                                }

                                //WarningThreshold
                                if (emfs.WarningThreshold != null && emfs.WarningThreshold.Enable)
                                {
                                    if (emfs.Value.DoubleValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.DoubleValue.ToString();
                                    }
                                    else if (emfs.Value.IntValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.IntValue.ToString();
                                    }
                                    else if (emfs.Value.UIntValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.UIntValue.ToString();
                                    }
                                    else
                                    {
                                        emfWarningThresholdWithunit = emfs.Value.StringValue;
                                    }

                                    MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                    if (metaData != null)
                                    {
                                        if (!string.IsNullOrEmpty(metaData.Units))
                                        {
                                            emfWarningThresholdWithunit = emfWarningThresholdWithunit + " " + metaData.Units;
                                        }
                                        else
                                        {
                                            emfWarningThresholdWithunit = emfWarningThresholdWithunit + " " + EMFUtility.Injection_Unit;
                                        }
                                    }
                                }

                                //ErrorThreshold
                                if (emfs.ErrorThreshold != null && emfs.ErrorThreshold.Enable)
                                {
                                    if (emfs.Value.DoubleValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.DoubleValue.ToString();
                                    }
                                    else if (emfs.Value.IntValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.IntValue.ToString();
                                    }
                                    else if (emfs.Value.UIntValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.UIntValue.ToString();
                                    }
                                    else
                                    {
                                        emfErrorThresholdWithunit = emfs.Value.StringValue;
                                    }
                                    MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                    if (metaData != null)
                                    {
                                        if (!string.IsNullOrEmpty(metaData.Units))
                                        {
                                            emfErrorThresholdWithunit = emfErrorThresholdWithunit + " " + metaData.Units;
                                        }
                                        else
                                        {
                                            emfErrorThresholdWithunit = emfErrorThresholdWithunit + " " + EMFUtility.Injection_Unit;
                                        }
                                    }
                                }
                            }
                            else if (emfs.Id.Type == _EMF_Type.MeritMin || emfs.Id.Type == _EMF_Type.MeritMax || emfs.Id.Type == _EMF_Type.MeritOption
                                || emfs.Id.Type == _EMF_Type.TunePressure || emfs.Id.Type == _EMF_Type.TuneTemperature || emfs.Id.Type == _EMF_Type.TuneVoltage)
                            {
                                // Merit and tune types use the same value formatting as the
                                // numeric types, but a unit is appended only when the metadata
                                // gives a non-empty one, with no fallback.
                                if (emfs.Value.DoubleValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.DoubleValue.ToString();
                                }
                                else if (emfs.Value.IntValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.IntValue.ToString();
                                }
                                else if (emfs.Value.UIntValueSpecified)
                                {
                                    emfvalWithunit = emfs.Value.UIntValue.ToString();
                                }
                                else
                                {
                                    emfvalWithunit = emfs.Value.StringValue;
                                }
                                MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                if (metaData != null && !string.IsNullOrEmpty(metaData.Units))
                                {
                                    emfvalWithunit = emfvalWithunit + " " + metaData.Units;
                                }

                                //WarningThreshold
                                if (emfs.WarningThreshold != null && emfs.WarningThreshold.Enable)
                                {
                                    if (emfs.Value.DoubleValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.DoubleValue.ToString();
                                    }
                                    else if (emfs.Value.IntValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.IntValue.ToString();
                                    }
                                    else if (emfs.Value.UIntValueSpecified)
                                    {
                                        emfWarningThresholdWithunit = emfs.WarningThreshold.Value.UIntValue.ToString();
                                    }
                                    else
                                    {
                                        emfWarningThresholdWithunit = emfs.Value.StringValue;
                                    }
                                    MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                    if (metaData != null && !string.IsNullOrEmpty(metaData.Units))
                                    {
                                        emfWarningThresholdWithunit = emfWarningThresholdWithunit + " " + metaData.Units;
                                    }
                                }

                                //ErrorThreshold
                                if (emfs.ErrorThreshold != null && emfs.ErrorThreshold.Enable)
                                {
                                    if (emfs.Value.DoubleValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.DoubleValue.ToString();
                                    }
                                    else if (emfs.Value.IntValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.IntValue.ToString();
                                    }
                                    else if (emfs.Value.UIntValueSpecified)
                                    {
                                        emfErrorThresholdWithunit = emfs.ErrorThreshold.Value.UIntValue.ToString();
                                    }
                                    else
                                    {
                                        emfErrorThresholdWithunit = emfs.Value.StringValue;
                                    }
                                    MetaData.TryGetValue(EMFWrapper.generateHashCode(emfs.Id.Device_ID, emfs.Id.EMF_ID), out metaData);
                                    if (metaData != null && !string.IsNullOrEmpty(metaData.Units))
                                    {
                                        emfErrorThresholdWithunit = emfErrorThresholdWithunit + " " + metaData.Units;
                                    }
                                }
                            }

                            // A threshold marked Due gets the Due text in parentheses appended,
                            // even when its value cell is otherwise empty. Types outside the three
                            // groups above get only this.
                            if (emfs.WarningThreshold != null && emfs.WarningThreshold.Due) //Due
                            {
                                emfWarningThresholdWithunit = emfWarningThresholdWithunit + " (" + Resource.Due + ")";
                            }
                            if (emfs.ErrorThreshold != null && emfs.ErrorThreshold.Due) //due
                            {
                                emfErrorThresholdWithunit = emfErrorThresholdWithunit + " (" + Resource.Due + ")";
                            }


                            //body
                            for (int j = 0; j < 4; j++)
                            {
                                emfColumnNameHeader = string.Empty;
                                switch (j)
                                {
                                    case 0:
                                        emfColumnNameHeader = DeviceEMFName;
                                        break;
                                    case 1:
                                        emfColumnNameHeader = emfvalWithunit;
                                        break;
                                    case 2:
                                        emfColumnNameHeader = emfWarningThresholdWithunit;
                                        break;
                                    case 3:
                                        emfColumnNameHeader = emfErrorThresholdWithunit;
                                        break;
                                }

                                //array case
                                if (j == 0)
                                {
                                    // The row height is measured once per row, from the text
                                    // GetLongText builds out of the four cells, wrapped to a
                                    // column width minus the 2-unit inset.
                                    readablestr = EMFHelper.GetLongText(DeviceEMFName, emfvalWithunit, emfWarningThresholdWithunit, emfErrorThresholdWithunit);
                                    SizeF textSize = graphics.MeasureString(readablestr, tableDataFont, (width / 4) - 2);
                                    // As for user actions, multi-line text gets 5 units of padding
                                    // and a single line gets double its height. For example, a
                                    // 15-unit line gives a 30-unit row.
                                    int lines = (int)Math.Round(textSize.Height / tableDataFont.Height);

                                    if (lines > 1)
                                    {
                                        rowHeight = textSize.Height + paddingheight;
                                    }
                                    else
                                    {
                                        rowHeight = textSize.Height * 2;
                                    }
                                }

                                RectangleF EmfCounterReportRectColor = new RectangleF(currentX + j * (width / 4), currentY, width / 4, rowHeight);
                                RectangleF EmfCounterReportRect = new RectangleF(currentX + j * (width / 4) + 2, currentY + 2, width / 4, rowHeight);
                                // Cell text is drawn 2 units in from the column's left edge and
                                // from the row top.
                                graphics.DrawString(emfColumnNameHeader, tableDataFont, BlackBrush, EmfCounterReportRect, cellFormat);
                                i1++;
                            }
                            // Counted after the whole row is drawn, so a page break resumes at the
                            // next entry.
                            printedEMFs++;
                            // A horizontal rule under each row. The outer frame and the column
                            // rules are drawn once, after the loop.
                            graphics.DrawLine(Pens.Black, new PointF(currentX, currentY + rowHeight), new PointF(currentX + width, currentY + rowHeight));
                            currentY += (int)rowHeight;

                        }

                        // Frames all the rows drawn on this page when the list ended without a
                        // page break.
                        var emfColumnRect = new RectangleF(currentX, rowsTop, width, currentY - rowsTop);
                        graphics.DrawRectangle(Pens.Black, Rectangle.Round(emfColumnRect));
                        // Three vertical rules split the four columns. They start one lineSpacing
                        // above rowsTop so that they run through the header row too.
                        for (int index = 1; index <= 3; index++)
                        {
                            graphics.DrawLine(Pens.Black, new PointF(currentX + index * (width / 4), rowsTop - lineSpacing), new PointF(currentX + index * (width / 4), currentY));
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Prepares the data in the order printing needs and then prints. Print runs BeginPrint and
        /// the PrintPage calls before it returns.
        /// </summary>
        private void PrintReport()
        {
            // Counter entries are deserialized from the XML string stored by PrintEMFReport.
            listHolder = Utility.GetFromXml<EMFListHolder>(EMFHelper.EmfXmlString);
            LoadReportFormatTemplate();
            // Triggers BeginPrint, which arms the first-page count, and then one PrintPage call
            // per page.
            prnDocument.Print();
        }

        /// <summary>
        /// Prints without a user action list, which leaves the user action table showing only its
        /// title when that option is on.
        /// </summary>
        public void PrintEMFReport(string instIpAddress, string instType, string instSerialNumber, string emfXmlString)
        {
            PrintEMFReport(instIpAddress, instType, instSerialNumber, emfXmlString, null);
        }

        /// <summary>
        /// Stores the instrument details and the counter XML in static EMFHelper fields that the
        /// drawing methods read, keeps the action list, and then asks the user through the notes
        /// dialog.
        /// </summary>
        public void PrintEMFReport(string instIpAddress, string instType, string instSerialNumber, string emfXmlString, List<UserAction> ActionList)
        {
            EMFHelper.InstrumentConnectionAddress = instIpAddress;
            EMFHelper.InstrumentType = instType;
            EMFHelper.InstrumentSerialNumber = instSerialNumber;
            EMFHelper.EmfXmlString = emfXmlString;
            userActions = ActionList;
            // The dialog is shown modally. Printing starts only if the dialog's PrintReport flag
            // is true after it closes.
            EMFNotes notes = new EMFNotes();
            notes.ShowDialog();
            if (notes.PrintReport)
            {
                PrintReport();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the print document and the current table fonts, and drops the parsed list and
        /// the template.
        /// </summary>
        public void Dispose()
        {
            if (prnDocument != null)
            {
                prnDocument.Dispose();
            }
            // The three table fonts are created together in LoadTableFont, so checking one tells
            // whether all three exist.
            if (tableDataFont != null)
            {
                tabletitleFont.Dispose();
                tableHeaderFont.Dispose();
                tableDataFont.Dispose();
            }
            // Clearing these references makes the instance unusable for printing after Dispose,
            // because PrintTables reads the template.
            if (listHolder != null)
            {
                listHolder = null;
            }
            if (document != null)
            {
                document = null;
            }
        }

        #endregion
    }
}
