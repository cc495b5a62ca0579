/*
 * Writes search results into a new Excel workbook in the output folder, using EPPlus. A
 * SearchParameters sheet records the machine, the user and the filter values. Each transformed XML
 * document is then read for header and row elements: the Worksheet attribute picks the target
 * sheet, and every other attribute is a column letter mapped to a cell value. A per-sheet counter
 * holds the next free row across all documents, so rows from later documents go below earlier
 * ones. The workbook is saved even if filling it fails, and the file path is then reported through
 * the notifications sink.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Dart.EM.Logging.UI;
using Dart.Models;
using EM.SDW;
using OfficeOpenXml;

namespace EM.DART
{
    public static class CreateExcel
    {
        /// <summary>
        /// This is the root data folder. Reports go to its output subfolder, and Transform builds
        /// its cache folder from it, so changing it moves both.
        /// </summary>
        public static string _outputDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Synerex Alnolor\\DSMDaRT";
        private const string WORKSHEET_ATTR = "Worksheet";
        /// <summary>
        /// These are read from environment variables once, when the type is first used, and written
        /// to the SearchParameters sheet. An unset variable gives null, which leaves that cell
        /// empty.
        /// </summary>
        public static string _computerName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
        public static string _userName = System.Environment.GetEnvironmentVariable("USERNAME");
        public static string _userDomain = System.Environment.GetEnvironmentVariable("USERDOMAIN");

        /// <summary>
        /// Creates the excel now.
        /// </summary>
        /// <param name="transformedDatas">The transformed datas.</param>
        /// <param name="searchParams">The search parameters</param>
        public static void CreateExcelNow(List<TransformedData> transformedDatas, DocumentFilterModel searchParams, IProgressNotifications notifications)
        {
            int totalcount = 1;

            // Dictionary to track worksheet sheetnumber 
            Dictionary<string, int> worksheetCountTracker = new Dictionary<string, int>();

            #region Filename
            string filePath = _outputDirectory + "\\output";

            DateTime dt = DateTime.Now;
            // The timestamp has one-second resolution, so document type X gives a name of the form
            // DaRT-X-yyyy-MM-dd-HH-mm-ss.xlsx using the current local time.
            string fileName = "DaRT-" + searchParams.DocumentType + "-" + dt.ToString("yyyy-MM-dd-HH-mm-ss") + ".xlsx";
            FileInfo fiOut = new FileInfo(filePath + "/" + fileName);
            #endregion
            /*
             * Create 
             */
            ExcelPackage excel = new ExcelPackage(fiOut);

            try
            {
                // Rows 1 to 5 hold run details, rows 6 and 7 stay blank, row 8 holds the title and
                // filter values start at row 9.
                ExcelWorksheet ws1 = excel.Workbook.Worksheets.Add("SearchParameters");
                int c = 1;
                Type type = searchParams.GetType();
                PropertyInfo[] properties = type.GetProperties();
                ws1.Cells["A" + c].Value = "Dart Version";
                ws1.Cells["B" + c].Value = Assembly.GetExecutingAssembly().GetName().Version;
                c++;
                ws1.Cells["A" + c].Value = "Report Created";
                ws1.Cells["B" + c].Value = System.DateTime.Now.ToString();
                c++;
                ws1.Cells["A" + c].Value = "Computer Name";
                ws1.Cells["B" + c].Value = _computerName;
                c++;
                ws1.Cells["A" + c].Value = "User Name";
                ws1.Cells["B" + c].Value = _userName;
                c++;
                ws1.Cells["A" + c].Value = "Domain";
                ws1.Cells["B" + c].Value = _userDomain;
                c++;
                c++;
                c++;
                ws1.Cells["A" + c].Value = "Searched Values";
                c++;
                // Each public property of the filter gets a row, with its name in column A and its
                // value in column B.
                foreach (PropertyInfo prop in properties)
                {

                    ws1.Cells["A" + c].Value = prop.Name;
                    // DateTime properties are written as their ToString text. A null nullable
                    // value gives a null cell, and that row is then dropped below.
                    if (prop.PropertyType.FullName.Contains("DateTime"))
                    {
                        ws1.Cells["B" + c].Value = prop.GetValue(searchParams, null)?.ToString();
                    }
                    else if (prop.Name.Contains("Language"))
                    {
                        ws1.Cells["B" + c].Value = prop.GetValue(searchParams);
                    }
                    else
                        ws1.Cells["B" + c].Value = prop.GetValue(searchParams);
                    // A null value clears both cells and keeps c unchanged, so the next property
                    // overwrites the same row and unset filters leave no gaps.
                    if (ws1.Cells["B" + c].Value != null)
                        c++;
                    else
                    {
                        ws1.Cells["A" + c].Value = null;
                        ws1.Cells["B" + c].Value = null;
                    }

                }

                foreach (var transformedData in transformedDatas)
                {
                    XmlDocument doc = transformedData.xmlDocument;
                    XmlNodeList rows;

                    // If this is the first time we've read, go get the headers too
                    if (worksheetCountTracker.Count == 0)
                    {
                        // Headers are read only while the tracker is empty, which normally means
                        // only from the first document. Each header names a sheet and fills row 1
                        // with column titles, so data rows on that sheet start at row 2.
                        XmlNodeList headers = doc.GetElementsByTagName("header");
                        foreach (XmlNode header in headers)
                        {
                            string worksheetName = header.Attributes[WORKSHEET_ATTR].Value;

                            // Grab the name and start our sheetnumber at 2 since we have a header
                            worksheetCountTracker.Add(worksheetName, 2);
                            ExcelWorksheet ws = excel.Workbook.Worksheets.Add(worksheetName);
                            foreach (XmlAttribute attribute in header.Attributes)
                            {
                                // Every attribute except Worksheet is taken as a column letter, so
                                // attribute C with value V puts V in cell C1.
                                if (!attribute.Name.Equals(WORKSHEET_ATTR))
                                    ws.Cells[attribute.Name + "1"].Value = attribute.Value;
                            }

                        }
                    }
                    rows = doc.GetElementsByTagName("row");
                    foreach (XmlNode row in rows)
                    {
                        string worksheetName = row.Attributes[WORKSHEET_ATTR].Value;
                        ExcelWorksheet ws = null;
                        int count = 1;
                        // A row whose sheet had no header creates the sheet here and starts
                        // writing at row 1.
                        if (excel.Workbook.Worksheets[worksheetName] == null)
                        {
                            ws = excel.Workbook.Worksheets.Add(worksheetName);
                            worksheetCountTracker.Add(worksheetName, 1);
                        }
                        else
                        {
                            ws = excel.Workbook.Worksheets[worksheetName];
                            count = worksheetCountTracker[worksheetName];
                        }

                        // The cell address is the attribute name followed by the row number, so
                        // with count 4, attribute B writes cell B4.
                        foreach (XmlAttribute attribute in row.Attributes)
                        {
                            if (!attribute.Name.Equals(WORKSHEET_ATTR))
                                ws.Cells[attribute.Name + count].Value = attribute.Value;
                        }

                        // Storing the incremented count makes the next row for this sheet, from
                        // this document or a later one, land one line lower.
                        count++;
                        worksheetCountTracker[worksheetName] = count;
                    }
                    totalcount++;
                }
            }
            catch (Exception exc)
            {
                // An error shows a message box with the exception text and is not rethrown, so the
                // caller's own error handling never sees it.
                MessageBox.Show(exc.Message, "Application error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Saving in finally writes whatever was filled before a failure. The package is
                // then disposed and the target path is reported.
                excel.Save();
                excel.Dispose();
                notifications.Notify(string.Format("Excel File Created:{0}", fiOut), (0, 0));
                transformedDatas = null;
            }
        }
    }
}
