using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SignatureDevice;

namespace SelroLor.Konfig
{
    /// <summary>
    /// The register's link to its signature-creation device, and the forms of a DEP line: the line
    /// is a JWS in compact form (header.payload.signature, Base64url), the payload the receipt
    /// data "_R1-..._..." whose fields are split by '_'.
    /// </summary>
    public class RKWrapper
    {
        // Fields of the receipt data, counted with the empty field before the leading '_'.
        private const int KassenIdField = 2, BelegnummerField = 3, UmsatzField = 10, SigVorigerBelegField = 12;

        private readonly SignatureCreationDevice _device = new SignatureCreationDevice();

        /// <summary>The trust-service id and the certificates of the device; 0 when it answered.</summary>
        public int GetInfo(out string pZdaId, out X509Certificate pSigCert, out X509Certificate pIssuerCert)
        {
            var vStatus = _device.GetInfo(out pZdaId, out var vSigCert, out var vIssuerCert);
            pSigCert = vSigCert;
            pIssuerCert = vIssuerCert;
            return vStatus;
        }

        /// <summary>ES256 signature of the data by the device; 0 when it signed.</summary>
        public int Sign(byte[] pData, out byte[] pSignature)
        {
            return _device.Sign(pData, out pSignature);
        }

        public static string Base64url(string pText)
        {
            return Base64url(Encoding.UTF8.GetBytes(pText));
        }

        public static string Base64url(byte[] pData)
        {
            return Convert.ToBase64String(pData).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>The receipt data of the line with its turnover counter decrypted (in cents).</summary>
        public static string DecodeDEPLine(string pDepLine, string pAesKey)
        {
            var vFields = Payload(pDepLine).Split('_');
            vFields[UmsatzField] = RKAesIcm.Decrypt(Convert.FromBase64String(vFields[UmsatzField]), vFields[KassenIdField],
                vFields[BelegnummerField], Convert.FromBase64String(pAesKey)).ToString();
            return string.Join("_", vFields);
        }

        /// <summary>The machine-readable code of the receipt (QR): the receipt data, then '_' and the signature in Base64.</summary>
        public static string DecodeDEPLineForQR(string pDepLine, string pAesKey)
        {
            if (string.IsNullOrEmpty(pDepLine)) return null;
            return Payload(pDepLine) + "_" + Convert.ToBase64String(Signature(pDepLine));
        }

        /// <summary>The code for OCR: as the QR code, with the encrypted counter, the chain value and the signature in Base32.</summary>
        public static string DecodeDEPLineForOCR(string pDepLine, string pAesKey)
        {
            if (string.IsNullOrEmpty(pDepLine)) return null;
            var vFields = Payload(pDepLine).Split('_');
            vFields[UmsatzField] = Base32Encoding.ToString32(Convert.FromBase64String(vFields[UmsatzField]));
            vFields[SigVorigerBelegField] = Base32Encoding.ToString32(Convert.FromBase64String(vFields[SigVorigerBelegField]));
            return string.Join("_", vFields) + "_" + Base32Encoding.ToString32(Signature(pDepLine));
        }

        private static string Payload(string pDepLine)
        {
            return Encoding.UTF8.GetString(FromBase64url(pDepLine.Split('.')[1]));
        }

        private static byte[] Signature(string pDepLine)
        {
            return FromBase64url(pDepLine.Split('.')[2]);
        }

        private static byte[] FromBase64url(string pText)
        {
            var vBase64 = pText.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(vBase64.PadRight(vBase64.Length + (4 - vBase64.Length % 4) % 4, '='));
        }
    }
}
