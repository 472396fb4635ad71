// Stand-in for the cash register's signature-creation device: the smart card that holds the
// register's signing key and certificate, which RKWrapper asks for its certificate (GetInfo) and
// for ES256 signatures (Sign). Here the "card" is a folder: on first contact it gets an ECDSA P-256
// key and a certificate issued by its own certification authority, and keeps them; every signature
// is a real one made with that key. A folder that can't be used is a device that can't be reached.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SignatureDevice
{
    public class SignatureCreationDevice
    {
        /// <summary>Status of a device that can't be found or read.</summary>
        public const int NoDevice = 224;

        /// <summary>The id of the trust-service provider the certificate comes from (AT0: none).</summary>
        public const string ZdaId = "AT0";

        /// <summary>Where the device keeps its key and certificates.</summary>
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "SignatureDevice");

        private ECDsa _key;
        private X509Certificate2 _certificate;
        private X509Certificate2 _issuer;

        public int GetInfo(out string pZdaId, out X509Certificate2 pSigCert, out X509Certificate2 pIssuerCert)
        {
            pZdaId = null;
            pSigCert = pIssuerCert = null;
            if (!Open()) return NoDevice;
            pZdaId = ZdaId;
            pSigCert = _certificate;
            pIssuerCert = _issuer;
            return 0;
        }

        /// <summary>Signs the data with SHA-256 and the device's key: R and S, 32 bytes each.</summary>
        public int Sign(byte[] pData, out byte[] pSignature)
        {
            pSignature = null;
            if (!Open()) return NoDevice;
            pSignature = _key.SignData(pData, HashAlgorithmName.SHA256);
            return 0;
        }

        private bool Open()
        {
            if (_key != null) return true;
            try
            {
                var vKeyFile = Path.Combine(Folder, "key.pem");
                var vCertFile = Path.Combine(Folder, "certificate.pem");
                var vIssuerFile = Path.Combine(Folder, "issuer.pem");
                if (!File.Exists(vKeyFile))
                {
                    Directory.CreateDirectory(Folder);
                    Personalise(vKeyFile, vCertFile, vIssuerFile);
                }
                var vKey = ECDsa.Create();
                vKey.ImportFromPem(File.ReadAllText(vKeyFile));
                _certificate = X509Certificate2.CreateFromPem(File.ReadAllText(vCertFile));
                _issuer = X509Certificate2.CreateFromPem(File.ReadAllText(vIssuerFile));
                _key = vKey;
                return true;
            }
            catch (Exception vE) when (vE is IOException || vE is UnauthorizedAccessException || vE is CryptographicException)
            {
                return false;
            }
        }

        /// <summary>The first contact: a key, and a certificate for it signed by the device's own authority.</summary>
        private static void Personalise(string pKeyFile, string pCertFile, string pIssuerFile)
        {
            var vNow = DateTimeOffset.UtcNow;
            using (var vIssuerKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            using (var vKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                var vIssuerRequest = new CertificateRequest("CN=Signatureinrichtung CA", vIssuerKey, HashAlgorithmName.SHA256);
                vIssuerRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                using (var vIssuer = vIssuerRequest.CreateSelfSigned(vNow.AddDays(-1), vNow.AddYears(10)))
                {
                    // The subject carries an eight-digit number, as the register ID reads it.
                    var vNumber = RandomNumberGenerator.GetInt32(10000000, 100000000);
                    var vRequest = new CertificateRequest("CN=" + vNumber + ", O=Signatureinrichtung", vKey, HashAlgorithmName.SHA256);
                    var vSerial = RandomNumberGenerator.GetBytes(8);
                    vSerial[0] &= 0x7F;
                    vSerial[0] |= 0x10;
                    using (var vCertificate = vRequest.Create(vIssuer, vNow.AddDays(-1), vNow.AddYears(5), vSerial))
                    {
                        File.WriteAllText(pCertFile, vCertificate.ExportCertificatePem());
                        File.WriteAllText(pIssuerFile, vIssuer.ExportCertificatePem());
                        File.WriteAllText(pKeyFile, vKey.ExportECPrivateKeyPem());
                    }
                }
            }
        }
    }
}
