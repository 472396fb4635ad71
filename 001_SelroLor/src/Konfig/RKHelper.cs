/*
 * Manages a cash register's signed receipt chain. Each receipt line is built in the
 * underscore-separated R1 layout, wrapped as a JWS compact string signed through RKWrapper, and
 * appended to a per-register DEP file. All state is static: the registration data (certificate
 * serial, AES key and its check value, register id, ZDA id, certificate) and the running receipt
 * number and turnover counter, each of which raises StaticPropertyChanged when set. InitRK
 * registers a device, Save persists the registration and WriteStartBeleg opens the chain; Load
 * later reads the registration back and recovers the counters from the DEP file's last line. Each
 * WriteBeleg then advances the counters and chains to the previous line by hash; WriteDokToDEP
 * feeds it a document's tax-rate totals and SetFields copies the result back into the document.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;

namespace SelroLor.Konfig
{
    public class RKHelper
    {
        /// <summary>
        /// Computed once when the type is first used; it is the first segment of every string the
        /// Generate methods return, so each signed line declares ES256 (ECDSA on P-256 with
        /// SHA-256) as its JWS algorithm.
        /// </summary>
        static string JWS_Protected_Header = RKWrapper.Base64url("{\"alg\":\"ES256\"}");

        /// <summary>
        /// Shared signing wrapper: GetInfo replaces it with a fresh instance on every call, and
        /// Signieren creates one only if none exists yet.
        /// </summary>
        private static RKWrapper rkw;

        private static string zdaId;
        private static string sigCertSerial;
        private static X509Certificate sigCert;
        private static X509Certificate issuerCert;

        private static string _regSigCert;
        private static string _regKassenSerial;
        private static string _regKassenAES;
        private static string _regKassenAESPruefwert;
        private static string _regKassenID;
        private static bool _IsInit;
        private static string _ZdaID;
        private static string _DEPLastLine;
        private static string _DEPPath;
        private static long _Umsatz;
        private static long _Beleg;
        
        public static string GenerateAeskey()
        {
            // Returns the RKAesIcm key bytes as standard Base64; BuildBelLine turns it back into
            // bytes with Convert.FromBase64String, so both sides must keep this encoding.
            return Convert.ToBase64String(RKAesIcm.GenerateKey());
        }

        public static int GetInfo(out string pZdaId, out X509Certificate pSigCert, out X509Certificate pIssuerCert)
        {
            // Overwrites the shared wrapper, so later Signieren calls use the instance that just
            // reported the device info.
            rkw = new RKWrapper();
            return rkw.GetInfo(out pZdaId, out pSigCert, out pIssuerCert);
        }
        
        public static string Signieren(string belegzeile, bool hasSignature)
        {
            // Generate ByteArray from String for Signature
            string data = string.Empty;
            // Both branches give header.payload with the receipt line Base64url encoded and
            // trailing '=' removed; every shown caller passes false.
            if (hasSignature)
            {
                data = GenerateJWSKompaktFromBeleg(belegzeile);
            }
            else
            {
                data = GenerateSigningFromBelegNoSig(belegzeile);
            }
            // The signature covers the UTF-8 bytes of the header.payload text, as JWS compact
            // serialization requires.
            byte[] bData = Encoding.UTF8.GetBytes(data);


            if (rkw == null)
                rkw = new RKWrapper();

            int signatureStatus = rkw.Sign(bData, out var signature);

            // A nonzero status only shows a message; the line is still returned and written, with
            // a fixed literal in the signature segment in place of a real signature.
            if (signatureStatus != 0)
                MessageBox.Show("Signatur nicht erfolreich! Bitte melden Sie den Ausfall in Finanz Online");

            return (signatureStatus == 0)
                ? (data + '.' + RKWrapper.Base64url(signature))
                : (data + "." + "U2ljaGVyaGVpdHNlaW5yaWNodHVuZyBhdXNnZWZhbGxlbg"); 

        }

        private static string GenerateJWSKompaktFromBeleg(string belegzeile)
        {
            string dataPart = RKWrapper.Base64url(belegzeile);
            // Strips any padding so the payload matches the unpadded Base64url form used in JWS.
            dataPart = dataPart.TrimEnd('=');

            return String.Format("{0}.{1}", JWS_Protected_Header, dataPart); 
        }

        public static string GenerateSigningFromMachineCode(string belegzeile)
        {
            // Example: '_R1-Z_K_5_sig' splits into R1-Z, K, 5 and sig; empty entries are dropped,
            // so the leading underscore yields no element.
            string[] EncodedParts = belegzeile.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            string DecodedDataPart = string.Empty;
            // Every part except the last is rejoined with a leading '_' each, restoring
            // '_R1-Z_K_5' as the data. An empty input gives no parts, and the lookup of the last
            // part below throws.
            for (int i = 0; i < EncodedParts.Length - 1; i++)
            {
                string part = EncodedParts[i];
                DecodedDataPart += "_" + part;
            }
            DecodedDataPart = RKWrapper.Base64url(DecodedDataPart);
            string signature = EncodedParts[EncodedParts.Length - 1];
            // Converts a standard Base64 signature to the Base64url alphabet.
            signature = signature.Replace('+', '-');
            signature = signature.Replace('/', '_');

            DecodedDataPart += ("." + signature);

            // Only the end of the joined string is trimmed, so padding is removed from the
            // signature segment alone.
            DecodedDataPart = DecodedDataPart.TrimEnd('=');
            return String.Format("{0}.{1}", JWS_Protected_Header, DecodedDataPart);
        }

        private static string GenerateSigningFromBelegNoSig(string belegzeile)
        {

            string dataBase64 = RKWrapper.Base64url(belegzeile);

            // Maps standard Base64 characters to Base64url and drops padding, whatever form
            // RKWrapper.Base64url returns.
            dataBase64 = dataBase64.Replace('+', '-');
            dataBase64 = dataBase64.Replace('/', '_');
            dataBase64 = dataBase64.TrimEnd('=');

            return String.Format("{0}.{1}", JWS_Protected_Header, dataBase64);
        }

        public static string HashSigVorigerBeleg(string dep)
        {
            byte[] depHash = Encoding.UTF8.GetBytes(dep);

            SHA256Managed shaM = new SHA256Managed();

            byte[] fullHash = shaM.ComputeHash(depHash);

            // Keeps the first 8 of the 32 SHA-256 bytes; 8 bytes always encode to 12 Base64
            // characters ending in one '='. This value becomes the last field of the next receipt
            // line, linking it to its predecessor.
            byte[] hashOfDep = new byte[8];

            //SHA-256-Hashwert des letzten Datenlagerungsnachweis Eintrages der letzten Hash-Chain-Sequenz
            Array.Copy(fullHash, hashOfDep, hashOfDep.Length);

            return Convert.ToBase64String(hashOfDep);
        }

        public enum BelegType
        {
            Standard,
            Training,
            Storno,
            Null
        }

        public static string BuildBelLine(long belegnum, decimal b1, decimal b2, decimal b3, decimal b4, decimal b5, string sigVorigerBeleg, long umsatzzaehler, BelegType pBelegType, string pZadId, string pSigCertSerial, string aeskey, string KassenId)
        {
            // The key must be valid Base64; a malformed key throws FormatException before any line
            // is built.
            byte[] aeskeyByte = Convert.FromBase64String(aeskey);

            // The counter is encrypted for every receipt type and then replaced by a fixed marker
            // for Training and Storno receipts.
            string verschluesselt = Convert.ToBase64String(RKAesIcm.Encrypt(umsatzzaehler, KassenId, belegnum.ToString(), aeskeyByte));

            if (pBelegType == BelegType.Training)
                verschluesselt = "VFJB";

            if (pBelegType == BelegType.Storno)
                verschluesselt = "U1RP";

            // Null receipts zero all five amounts, so f2s writes 0,00 in each.
            if (pBelegType == BelegType.Null)
            {
                b5 = b4 = b3 = b2 = b1 = 0;
            }

            // Fields in order: ZDA id, register id, receipt number, local time to the second, five
            // amounts, encrypted counter, certificate serial, previous-line hash. The leading '_'
            // makes Split('_') yield an empty first element, which is why LoadLastLine reads the
            // receipt number at index 3 and the counter at index 10.
            return String.Format("_R1-{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}", pZadId, KassenId, belegnum, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), f2s(b1), f2s(b2), f2s(b3), f2s(b4), f2s(b5), verschluesselt, pSigCertSerial, sigVorigerBeleg);
        }

        private static string f2s(decimal b)
        {
            // Two decimals with a comma separator: 12.5m gives '12,50' under a culture whose
            // separator is either '.' or ','.
            return b.ToString("0.00").Replace(".", ",");
        }

        #region Static PropertyChanged Benachrichtigung

        // PropertyChanged bei Änderungen 
        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

        private static void NotifyStaticPropertyChanged([CallerMemberName] string name = null)
        {
            // The sender is null because the properties are static; CallerMemberName supplies each
            // setter's property name.
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion

        #region RK-Daten

        public static string RegSigCert
        {
            get { return _regSigCert; }
            set
            {
                _regSigCert = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        /// <summary>
        /// Serial number of the current SSEE's signature certificate that was used to initialize the CashRegister.
        /// The serial number has to be hexadecimal.
        /// </summary>
        public static string RegKassenSerial
        {
            get { return _regKassenSerial; }
            set
            {
                _regKassenSerial = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        /// <summary>
        /// Secret AES256 key in base64 format.
        /// </summary>
        public static string RegKassenAes
        {
            get { return _regKassenAES; }
            set
            {
                _regKassenAES = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();

                // Aus dem Set vom AES-Key den PW im gleichen Zug berechnen
                byte[] bkey = Encoding.UTF8.GetBytes(_regKassenAES);
                // The check value is the first 3 bytes of SHA-256 over the key's Base64 text as
                // UTF-8; 3 bytes always give exactly 4 Base64 characters, with no padding.
                // Computing it in this setter keeps the key and its check value in step.
                var sha256 = SHA256.Create();
                var result = new List<byte>(sha256.ComputeHash(bkey));
                result = result.GetRange(0, 3);
                RegKassenAESPruefwert = Convert.ToBase64String(result.ToArray()).Replace("=", "");
            }
        }

        public static string RegKassenAESPruefwert
        {
            get { return _regKassenAESPruefwert; }
            set
            {
                _regKassenAESPruefwert = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }
        public static string RegKassenId
        {
            get { return _regKassenID; }
            set
            {
                _regKassenID = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        /// <summary>
        /// Wird auf True gesetzt, wenn die Kasse mit der Signatur- und Zertifikatseinrichtung initialisiert wurde.
        /// </summary>
        public static bool IsInit
        {
            get { return _IsInit; }
            set
            {
                _IsInit = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        public static string ZdaID
        {
            get { return _ZdaID; }
            set
            {
                _ZdaID = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        public static string DEPLastLine
        {
            get { return _DEPLastLine; }
            set
            {
                _DEPLastLine = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();

            }
        }


        public static string DEPPath
        {
            // Until RegKassenId is set, the fallback id names the file, so Load must set the id
            // before LoadLastLine reads this path.
            get { return Extensions.GetRegKassenPath(RKHelper.RegKassenId ?? "EF2DemoRK") + ".DEP"; }
        }

        /// <summary>
        /// Current turnover counter
        /// </summary>
        public static long Umsatz
        {
            get { return _Umsatz; }
            set
            {
                _Umsatz = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }
        public static long Beleg
        {
            get { return _Beleg; }
            set
            {
                _Beleg = value;

                // PropertyChanged Benachrichtigung senden
                NotifyStaticPropertyChanged();
            }
        }

        #endregion

        public static void Save()
        {
            // Writes five lines in a fixed order that Load reads back by index; changing the order
            // breaks loading of files already written.
            System.IO.File.WriteAllLines(Extensions.GetRegKassenPath("") + "CrypticalInfo.txt", new List<string>
            {
                RegKassenSerial,
                RegKassenAes,
                RegKassenId,
                ZdaID,
                RegSigCert,
            });

            IsInit = true;
            SelroLor.AppDataSettings.AppSettings.RegKassenInProduction = true;
        }

        public static void Load()
        {
            // Starts uninitialized; only a file with at least five lines restores IsInit.
            IsInit = false;
            String path = Extensions.GetRegKassenPath("") + "CrypticalInfo.txt";
            if (!File.Exists(path))
                return;
            string[] lines = File.ReadAllLines(path);
            if (lines.Length > 0)
                RegKassenSerial = lines[0];
            if (lines.Length > 1)
                RegKassenAes = lines[1];
            if (lines.Length > 2)
                RegKassenId = lines[2];
            if (lines.Length > 3)
                ZdaID = lines[3];
            if (lines.Length > 4)
            {
                RegSigCert = lines[4];
                IsInit = true;
                SelroLor.AppDataSettings.AppSettings.RegKassenInProduction = true;
            }
            // Runs whenever the info file exists, even with fewer than five lines. It expects the
            // DEP file to exist and hold at least one line.
            LoadLastLine();
        }

        private static void LoadLastLine()
        {
            // Only the last line is needed: it seeds the next chain hash and the counters.
            string[] lines = File.ReadAllLines(DEPPath);
            DEPLastLine = lines[lines.Length - 1];
            // Indices follow BuildBelLine's field order: 3 is the receipt number and 10 the
            // turnover field, which the code expects to be numeric, in cents, after DecodeDEPLine.
            string[] ln = RKWrapper.DecodeDEPLine(DEPLastLine, RegKassenAes).Split('_');
            Beleg = Convert.ToInt64(ln[3]);
            Umsatz = Convert.ToInt64(ln[10]);
        }

        internal static void InitRK()
        {
            string pZdaId;
            X509Certificate pSigCert;
            X509Certificate pIssuerCert;

            // Any status other than 0 leaves the stored registration unchanged.
            int status = GetInfo(out pZdaId, out pSigCert, out pIssuerCert);

            if (status == 0)
            {
                RKHelper.RegKassenSerial = pSigCert.GetSerialNumberString();
                // Setting the key also recomputes RegKassenAESPruefwert.
                RKHelper.RegKassenAes = RKHelper.GenerateAeskey();
                RKHelper.ZdaID = pZdaId;
                // The register id is 'RKEF02' plus 11 characters starting at 'ATU' in the subject,
                // or 'RKEF02S' plus the 8 characters after 'CN=' with '/' and spaces removed.
                // Either form is followed by the serial from its fifth character on. A match of
                // 'ATU' at position 0 takes the second branch.
                if (RKHelper.RegKassenSerial != null)
                    if (pSigCert.Subject.IndexOf("ATU") > 0)
                        RKHelper.RegKassenId = "RKEF02" + pSigCert.Subject.Substring(pSigCert.Subject.IndexOf("ATU"), 11) + RKHelper.RegKassenSerial.Substring(4);  // Autrian Number, 11 Ziffern  in Subject einsuchen
                    else
                        RKHelper.RegKassenId = "RKEF02S" + pSigCert.Subject.Substring(pSigCert.Subject.IndexOf("CN=") + 3, 8).NullReplace("/", "").NullReplace(" ", "")  // Senatsnummer, 8 Ziffern
                                          + RKHelper.RegKassenSerial.Substring(4);
                // Stored as DER Base64 text so it fits on one line of the info file.
                RKHelper.RegSigCert = Convert.ToBase64String(pSigCert.Export(X509ContentType.Cert));

                // Save must come before WriteStartBeleg: it sets IsInit, without which WriteDep
                // writes nothing.
                RKHelper.Save();

                RKHelper.WriteStartBeleg();

                MessageBox.Show("Ihre Registrierkasse inklusive Sicherheitsheinrichtung und Startbeleg wurde erfolgreich initialisiert.\r\n\r\nMelden Sie nun die Kasse mit KassenID, Serial und AES im FinanzOnline.",
                    "Inbetriebnahme", MessageBoxButton.OK);
            }
            else
            {
                if (status == 224)
                {
                    MessageBox.Show("Keine Signatureinrichtung gefunden!\r\n\r\nStecken Sie bitte den gelieftern USB Stick an und versuchen Sie es noch einmal.\r\n\r\nCyriVel wird jetzt neu gestartet, weil die Kartenlesersoftware neu geladen werden muss.",
                    "keine Sicherheitseinrichtung", MessageBoxButton.OK);
                    // Starts a new copy of the executable and exits this one, so the device
                    // software is loaded afresh.
                    System.Diagnostics.Process.Start(System.Environment.ProcessPath);
                    System.Environment.Exit(0);
                }
                else
                {
                    MessageBox.Show("Fehler bei der Inbetriebnahme!\r\n\r\n Schauen Sie bitte auf www.solmerel-it.com/registrierkasse mit dem Status: " + status,
                     "Fehler", MessageBoxButton.OK);

                }
            }

        }


        internal static string WriteStartBeleg()
        {
            // The start receipt has number 0, turnover 0 and all amounts zero.
            Beleg = 0;
            Umsatz = 0;

            // No previous line exists, so the chain starts from the hash of the register id.
            string hashOfDep = RKHelper.HashSigVorigerBeleg(RKHelper.RegKassenId);
            var depline = RKHelper.Signieren(RKHelper.BuildBelLine(RKHelper.Beleg, 0, 0, 0, 0, 0, hashOfDep, RKHelper.Umsatz,
                RKHelper.BelegType.Standard, RKHelper.ZdaID, RKHelper.RegKassenSerial, RKHelper.RegKassenAes, RKHelper.RegKassenId), false);
            RKHelper.WriteDep(depline);

            // Set after the write so the next WriteBeleg hashes this exact signed line.
            RKHelper.DEPLastLine = depline;
            return depline;
        }

        internal static string WriteBeleg(decimal satz0, decimal satz1, decimal satz2, decimal satz3, decimal satz4)
        {
            if (RKHelper.IsInit == false)
                return null;
            // The number is incremented before building, so the first sale after the start receipt
            // gets number 1.
            RKHelper.Beleg++;

            // Turnover grows in cents: amounts 12.34 and 5.00 add 1234 + 500 = 1734.
            RKHelper.Umsatz += (ToLong(satz0) + ToLong(satz1) + ToLong(satz2) + ToLong(satz3) + ToLong(satz4));

            // Hashes the full signed previous line, linking this receipt to it.
            var hashOfLastDep = RKHelper.HashSigVorigerBeleg(RKHelper.DEPLastLine);
            var depline = RKHelper.Signieren(RKHelper.BuildBelLine(RKHelper.Beleg, satz0, satz1, satz2, satz3, satz4, hashOfLastDep,
                RKHelper.Umsatz,
                                                                   RKHelper.BelegType.Standard,
                                                                   RKHelper.ZdaID,
                                                                   RKHelper.RegKassenSerial,
                                                                   RKHelper.RegKassenAes,
                                                                   RKHelper.RegKassenId),
                                             false);
            RKHelper.WriteDep(depline);

            RKHelper.DEPLastLine = depline;
            return depline;

        }

        private static long ToLong(decimal pValue)
        {
            // Scales to cents. Convert.ToInt64 rounds to nearest with ties to even, so 0.125
            // becomes 12.5 and then 12.
            return Convert.ToInt64(pValue * 100);
        }
        
        private static void WriteDep(string pLine)
        {
            // Returns without writing when the register is not initialized, so no DEP file is
            // created for it.
            if (RKHelper.IsInit == false)
                return;

            // Appends one line per call, creating the file if needed.
            System.IO.File.AppendAllLines(DEPPath, new string[] { pLine });
        }

        internal static void SetFields(SelroLor.DAL.Dokument dok, string depline)
        {
            // Both come from the same signed line, decoded with the register key; their formats
            // are set by RKWrapper.
            string qr = RKWrapper.DecodeDEPLineForQR(depline, RKHelper.RegKassenAes);
            string rk = RKWrapper.DecodeDEPLineForOCR(depline, RKHelper.RegKassenAes);

            dok.Feld2 = Base32Encoding.ToString32(rk); // Feld2 enthält den OCR-Code als Base32
            dok.Feld3 = depline; // Feld3 enthält die DEP Zeile
            dok.Feld4 = qr; // Feld4 enthält den QR-Code
            // Takes the current counters, so SetFields must run right after the WriteBeleg that
            // produced depline.
            dok.Zahl1 = RKHelper.Beleg;
            dok.Zahl2 = RKHelper.Umsatz;
        }

        internal static void WriteDokToDEP(SelroLor.DAL.Dokument dok)
        {
            // The order of the arguments sets which amount field each rate fills, in the RKSV order:
            // 20 (normal), 10, 13, 0, then 19 (special) percent. Only the first item of each rate
            // counts. Other rates are not recorded.
            decimal k20 = CheckUst(dok, 0.2m);
            decimal k10 = CheckUst(dok, 0.1m);
            decimal k13 = CheckUst(dok, 0.13m);
            decimal k19 = CheckUst(dok, 0.19m);
            decimal k0 = CheckUst(dok, 0);

            string depline = WriteBeleg(k20, k10, k13, k0, k19);
            // Null means the register is not initialized; the document is left unchanged.
            if (depline == null)
                return;

            SetFields(dok, depline);
        }

        internal static decimal CheckUst(SelroLor.DAL.Dokument dok, decimal pProzent)
        {
            // Takes the first item with exactly this rate; with no match, the amount is 0.
            var item = dok.UStItemList.FirstOrDefault(x => x.Prozent == pProzent);
            return item != null ? item.Brutto : 0;
        }

    }
}
