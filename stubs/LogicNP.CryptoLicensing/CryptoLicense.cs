// Stand-in for LogicNP.CryptoLicensing's CryptoLicense and its enums: the licence service cannot
// be reached from here, so every serial is refused. There is no stored licence, no activation, no
// evaluation licence and no feature; nothing is saved.
using System;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus
    {
        OK,
        TrialExpired,
        MachineDeactivated,
        WebExceptionOccurred,
        RestExceptionOccurred,
        VerifyInternalException
    }

    public enum SerialValidationResult
    {
        OK,
        OtherError,
        VerifySignatureFailed
    }

    public enum LicenseStorageMode
    {
        UserFolder
    }

    public enum LicenseFeatures
    {
        Feature1,
        Feature2,
        Feature3,
        Feature4,
        Feature5,
        Feature6
    }

    public class CryptoLicense : IDisposable
    {
        public string ValidationKey { get; set; }
        public string LicenseServiceURL { get; set; }
        public LicenseStorageMode StorageMode { get; set; }

        /// <summary>Never OK: no licence was loaded or validated.</summary>
        public LicenseStatus Status
        {
            get { return LicenseStatus.WebExceptionOccurred; }
        }

        public int MaxActivations
        {
            get { return 0; }
        }

        public int RemainingUsageDays
        {
            get { return 0; }
        }

        public int CurrentExecutions
        {
            get { return 0; }
        }

        public int CurrentUniqueUsageDays
        {
            get { return 0; }
        }

        public DateTime DateLastUsed
        {
            get { return DateTime.MinValue; }
        }

        /// <summary>The service that would validate the serial is not reached; the serial is refused.</summary>
        public SerialValidationResult GetLicenseFromSerial(string pSerial)
        {
            return SerialValidationResult.OtherError;
        }

        public Exception GetStatusException(LicenseStatus pStatus)
        {
            return pStatus == Status
                ? new InvalidOperationException("Der Lizenzserver ist nicht erreichbar (Ersatzbibliothek ohne Lizenzdienst).")
                : null;
        }

        public int GetCurrentActivationCount()
        {
            return 0;
        }

        public bool IsEvaluationLicense()
        {
            return false;
        }

        public bool IsFeaturePresent(LicenseFeatures pFeature)
        {
            return false;
        }

        /// <summary>There is no licence to store.</summary>
        public void Save()
        {
        }

        public void Dispose()
        {
        }
    }
}
