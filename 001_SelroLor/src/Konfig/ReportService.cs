/*
 * Creates a new invoice report on each request and loads its data source. A static counter shared
 * by all instances names the reports, so the second call gives "PersonReport2". GetType returns
 * its argument unchanged.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using CyriVel.Reports;
using System;

namespace SelroLor.Konfig
{
    public class ReportService : ReportTypeService
    {
        static int counter = 0;
        public XtraReport GetDefaultReport()
        {
            counter++;
            var report = new RechnungReport();
            report.Name = String.Format("PersonReport{0}", counter);
            report.DisplayName = report.Name;
            report.LoadDataSource();
            return report;
        }

        public Type GetType(Type pReportType)
        {
            return pReportType;
        }
    }
}
