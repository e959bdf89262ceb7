// Plain stand-in for the report engine of the outside library PimsReporting, which no package
// registry serves and which is not rebuilt: it reads no model database. For each report that the
// config switches on it writes a file that lists the sections switched on and the cases asked for.
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PimsReporting
{
    /// <summary>
    /// Applications that run the report engine.
    /// </summary>
    public enum Apps
    {
        CCW
    }

    public class ReportGenerator
    {
        private readonly Apps _app;
        private string _reportConfigPathFile;
        private int _selectCommandTimeout;
        private bool _volumeBasis;
        private string _uomText;
        private string _uomTextGas;

        public ReportGenerator(Apps App)
        {
            _app = App;
        }

        /// <summary>
        /// Raised with the file's number and a message for each report file written.
        /// </summary>
        public event Action<int, string> NotifyProgressEvent;

        /// <summary>
        /// Folder the report files are written to.
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Names the report config file that CreateCCReports reads. The wizard always passes false
        /// as the second argument, and this stand-in does not read it.
        /// </summary>
        public void SetReportConfigXml(string ReportConfigPathFile, bool ConfigIsText)
        {
            _reportConfigPathFile = ReportConfigPathFile;
        }

        public void SetSelectCommandTimeout(int Seconds)
        {
            _selectCommandTimeout = Seconds;
        }

        public void SetBasis(bool VolumeBasis)
        {
            _volumeBasis = VolumeBasis;
        }

        public void SetUomText(string UomText)
        {
            _uomText = UomText;
        }

        public void SetUomTextGas(string UomTextGas)
        {
            _uomTextGas = UomTextGas;
        }

        /// <summary>
        /// Writes WorkingDirectory\Filename.ext for each report element with ReportOn="1": htm for
        /// the HTML report, txt for the text report, FILEEXT for the spreadsheet report. The
        /// connection group reads "connection^case:solution;case:solution;|connection^...|".
        /// </summary>
        public void CreateCCReports(string ConnectionGroup)
        {
            XDocument config = XDocument.Load(_reportConfigPathFile);
            int fileNumber = 0;
            foreach (XElement report in config.Descendants().Where(x => (string)x.Attribute("ReportOn") == "1"))
            {
                string className = report.Name.LocalName;
                string extension = className.EndsWith("HtmlReport") ? "htm" : className.EndsWith("TextReport") ? "txt" : (string)report.Attribute("FILEEXT");

                StringBuilder text = new StringBuilder();
                text.AppendLine($"{_app} case comparison ({className})");
                text.AppendLine($"Calculation: {report.Attribute("Type")?.Value}; volume basis: {_volumeBasis}; units: {_uomText} / {_uomTextGas}; select timeout: {_selectCommandTimeout}");
                text.AppendLine("Sections: " + string.Join(", ", report.Elements().Where(x => (string)x.Attribute("ReportSectionOn") == "1").Select(x => x.Name.LocalName)));
                foreach (string group in ConnectionGroup.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int caret = group.LastIndexOf('^');
                    DbConnectionStringBuilder connection = new DbConnectionStringBuilder { ConnectionString = group.Substring(0, caret) };
                    connection.Remove("Password");
                    text.AppendLine("Connection: " + connection.ConnectionString);
                    foreach (string caseAndSolution in group.Substring(caret + 1).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] ids = caseAndSolution.Split(':');
                        text.AppendLine($"  Case {ids[0]}, solution {ids[1]}");
                    }
                }

                string pathFile = Path.Combine(WorkingDirectory, (string)report.Attribute("Filename") + "." + extension);
                File.WriteAllText(pathFile, text.ToString());
                NotifyProgressEvent?.Invoke(++fileNumber, "Created " + pathFile);
            }
        }

        /// <summary>
        /// This stand-in opens no database reader, so there is nothing to close.
        /// </summary>
        public void CloseDatabaseReader()
        {
        }
    }
}
