// Stand-in for LogicNP.CryptoLicensing's UsageReport: usage reports go to the licence service,
// which is not reached from here, so nothing is sent.
using System;
using System.Collections.Generic;

namespace LogicNP.CryptoLicensing
{
    public class UsageReport
    {
        public CryptoLicense AssociatedLicense { get; set; }
        public string AppName { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Dictionary<string, string> CustomData { get; } = new Dictionary<string, string>();

        /// <summary>Sends nothing; false tells the caller that the report did not arrive.</summary>
        public bool SendToService()
        {
            return false;
        }
    }
}

namespace LogicNP.CryptoLicensing.Extensions
{
    // Holds the namespace that a using of the program names; the program uses no type of it.
    internal static class NamespaceHolder
    {
    }
}
