/*
 * Collects details of an exception into a plain-text report of "[Key]=value" lines joined by CRLF.
 * The details are the assembly name and version, OS, local time, exception message and full
 * exception text. The report is then shown in a dialog. PrepareReport must run before ShowReport,
 * otherwise the dialog receives a null report.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace ELRIVIK
{
    class OnlineErrorReport
    {
        private string m_error_log_url;
        private string m_report;

        public OnlineErrorReport(string url)
        {
            m_error_log_url = url;
        }

        public void PrepareReport(Exception exp)
        {
            // Assigning rather than appending discards any earlier report, so each call describes
            // only the latest exception.
            m_report = "[ApplicationName]=";
            m_report += Assembly.GetExecutingAssembly().GetName().Name;
            m_report += "\r\n[Version]=";
            m_report += Assembly.GetExecutingAssembly().GetName().Version.ToString();
            m_report += "\r\n[OS]=";
            m_report += Environment.OSVersion.ToString();
            m_report += "\r\n[Date]=";
            m_report += DateTime.Now.ToString();
            m_report += "\r\n[ErrorMessage]=";
            m_report += exp.Message;
            m_report += "\r\n[Exception]=";
            m_report += exp.ToString();
        }
        public void ShowReport()
        {
            ErrorReportDlg d = new ErrorReportDlg();
            d.Report = m_report;
            d.ShowDialog();
        }

    }
}
