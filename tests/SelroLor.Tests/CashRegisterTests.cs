using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.UserControls.Localization;
using SignatureDevice;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The cash register: DEP lines as RKHelper builds, signs, chains, decodes and reloads them,
    /// and the documents and bookings of its jobs. RKHelper.Signieren names a WPF message box, so
    /// the tests sign a line the way it does: header.payload, signed by the device through RKWrapper.
    /// </summary>
    [Collection("AppData")]
    public class CashRegisterTests : IDisposable
    {
        private const string KassenId = "RKEF02S12345678ABCD";
        private static readonly byte[] AesKey = Enumerable.Range(1, 32).Select(pX => (byte)pX).ToArray();

        public CashRegisterTests()
        {
            SignatureCreationDevice.Folder = Path.Combine(Path.GetTempPath(), "SelroLorRK-" + Guid.NewGuid());
            RKHelper.RegKassenId = KassenId;
            RKHelper.RegKassenAes = Convert.ToBase64String(AesKey);
            RKHelper.ZdaID = SignatureCreationDevice.ZdaId;
            RKHelper.RegKassenSerial = "1A2B3C4D5E6F7081";
        }

        public void Dispose()
        {
            if (Directory.Exists(SignatureCreationDevice.Folder))
                Directory.Delete(SignatureCreationDevice.Folder, true);
            File.Delete(SignatureCreationDevice.Folder);
        }

        private static string Sign(RKWrapper pWrapper, string pBelegzeile)
        {
            var vData = RKWrapper.Base64url("{\"alg\":\"ES256\"}") + "." + RKWrapper.Base64url(pBelegzeile);
            Assert.Equal(0, pWrapper.Sign(Encoding.UTF8.GetBytes(vData), out var vSignature));
            return vData + "." + RKWrapper.Base64url(vSignature);
        }

        private static string Line(long pBeleg, decimal pSatz20, decimal pSatz10, string pPrevious, long pUmsatz)
        {
            return RKHelper.BuildBelLine(pBeleg, pSatz20, pSatz10, 0, 0, 0, RKHelper.HashSigVorigerBeleg(pPrevious), pUmsatz,
                RKHelper.BelegType.Standard, RKHelper.ZdaID, RKHelper.RegKassenSerial, RKHelper.RegKassenAes, RKHelper.RegKassenId);
        }

        private static Dokument Receipt(DokumentStatus pStatus, string pReferenz, params Position[] pPositions)
        {
            var vDokument = TestHelpers.Invoice(pPositions);
            vDokument.Typ = (int)DokumentTyp.Registrierkasse;
            vDokument.Status = (int)pStatus;
            vDokument.Name = "Bon 7";
            vDokument.Referenz = pReferenz;
            AppSettings.PreiseSindBrutto = true;
            AppSettings.RappenRundung = false;
            vDokument.Calc(false);
            vDokument.CalcUStItemList(false);
            return vDokument;
        }

        private static Position[] TwoRates()
        {
            return new[]
            {
                new Position { Index = 1, Name = "Kaffee", Brutto = 6m, Menge = 2, Ustprozent = 0.2m, IstPreisBrutto = true },
                new Position { Index = 2, Name = "Buch", Brutto = 11m, Menge = 1, Ustprozent = 0.1m, IstPreisBrutto = true },
            };
        }

        [Fact]
        public void ClosedReceiptLineIsSignedChainedAndReloaded()
        {
            var vWrapper = new RKWrapper();
            Assert.Equal(0, vWrapper.GetInfo(out var vZdaId, out var vSigCert, out var vIssuerCert));
            Assert.Equal("AT0", vZdaId);
            Assert.Equal(vIssuerCert.Subject, vSigCert.Issuer);
            var vStart = Sign(vWrapper, Line(0, 0, 0, KassenId, 0));

            // closing the receipt: its amounts by rate, the counters raised, the line chained to the start receipt
            var vDokument = Receipt(DokumentStatus.Bezahlt, null, TwoRates());
            RKHelper.DEPLastLine = vStart;
            RKHelper.Beleg = 1;
            RKHelper.Umsatz = 2300;
            var vLine = Sign(vWrapper, Line(1, RKHelper.CheckUst(vDokument, 0.2m), RKHelper.CheckUst(vDokument, 0.1m), vStart, 2300));
            RKHelper.SetFields(vDokument, vLine);

            Assert.Equal(vLine, vDokument.Feld3);
            Assert.Equal(2300, vDokument.Zahl2);
            var vParts = vLine.Split('.');
            using (var vKey = new X509Certificate2(vSigCert).GetECDsaPublicKey())
                Assert.True(vKey.VerifyData(Encoding.UTF8.GetBytes(vParts[0] + "." + vParts[1]), Convert.FromBase64String(vDokument.Feld4.Split('_').Last()), HashAlgorithmName.SHA256));
            var vFields = RKWrapper.DecodeDEPLine(vLine, RKHelper.RegKassenAes).Split('_');
            Assert.Equal(new[] { "R1-AT0", KassenId, "1" }, vFields.Skip(1).Take(3));
            Assert.Equal(new[] { "12,00", "11,00", "0,00", "0,00", "0,00", "2300", "1A2B3C4D5E6F7081" }, vFields.Skip(5).Take(7));
            Assert.Equal(Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(vStart)).Take(8).ToArray()), vFields[12]);
            // the counter is stored AES-256-ICM encrypted: 8 bytes big-endian XOR AES(first 16 bytes of SHA-256(register ID + receipt number))
            using (var vAes = Aes.Create())
            {
                vAes.Key = AesKey;
                var vKeyStream = vAes.EncryptEcb(SHA256.HashData(Encoding.UTF8.GetBytes(KassenId + "1")).Take(16).ToArray(), PaddingMode.None);
                var vCounter = new byte[8];
                BinaryPrimitives.WriteInt64BigEndian(vCounter, 2300);
                Assert.Equal(Convert.ToBase64String(vCounter.Select((pB, pI) => (byte)(pB ^ vKeyStream[pI])).ToArray()), vDokument.Feld4.Split('_')[10]);
            }

            // the register goes on where its journal ends
            File.Delete(RKHelper.DEPPath);
            File.AppendAllLines(RKHelper.DEPPath, new[] { vStart, vLine });
            RKHelper.RegSigCert = Convert.ToBase64String(vSigCert.Export(X509ContentType.Cert));
            RKHelper.Save();
            RKHelper.Beleg = RKHelper.Umsatz = 0;
            RKHelper.Load();
            Assert.True(RKHelper.IsInit);
            Assert.Equal(1, RKHelper.Beleg);
            Assert.Equal(2300, RKHelper.Umsatz);
            Assert.Equal(vLine, RKHelper.DEPLastLine);
        }

        [Fact]
        public void FailedDeviceLineCarriesTheFailureMarkAndTheChainGoesOn()
        {
            File.WriteAllText(SignatureCreationDevice.Folder, "no device here");
            var vWrapper = new RKWrapper();
            Assert.Equal(SignatureCreationDevice.NoDevice, vWrapper.GetInfo(out _, out _, out _));
            Assert.NotEqual(0, vWrapper.Sign(new byte[] { 1 }, out var vSignature));
            Assert.Null(vSignature);

            // the line Signieren writes when the device fails
            var vFailed = RKWrapper.Base64url("{\"alg\":\"ES256\"}") + "." + RKWrapper.Base64url(Line(5, 1.5m, 0, "x", -150)) + ".U2ljaGVyaGVpdHNlaW5yaWNodHVuZyBhdXNnZWZhbGxlbg";

            var vQr = RKWrapper.DecodeDEPLineForQR(vFailed, RKHelper.RegKassenAes);
            Assert.Equal("Sicherheitseinrichtung ausgefallen", Encoding.UTF8.GetString(Convert.FromBase64String(vQr.Split('_').Last())));
            Assert.Equal("-150", RKWrapper.DecodeDEPLine(vFailed, RKHelper.RegKassenAes).Split('_')[10]);
            Assert.StartsWith("_R1-AT0_" + KassenId + "_6_", Line(6, 0, 0, vFailed, -150));
        }

        [Fact]
        public void QrAndOcrCodesOfADepLine()
        {
            var vLine = Sign(new RKWrapper(), Line(3, 4.2m, 0, "vorher", 420));

            var vQr = RKWrapper.DecodeDEPLineForQR(vLine, RKHelper.RegKassenAes);
            var vOcr = RKWrapper.DecodeDEPLineForOCR(vLine, RKHelper.RegKassenAes);

            // the QR code turns back into the signed line
            Assert.Equal(vLine, RKHelper.GenerateSigningFromMachineCode(vQr));
            var vQrFields = vQr.Split('_');
            var vOcrFields = vOcr.Split('_');
            Assert.Equal(vQrFields.Take(10), vOcrFields.Take(10));
            Assert.Equal(vQrFields[11], vOcrFields[11]);
            foreach (var vIndex in new[] { 10, 12, 13 })
                Assert.Equal(Base32Encoding.ToString32(Convert.FromBase64String(vQrFields[vIndex])), vOcrFields[vIndex]);
            Assert.Equal("MZXW6YTBOI======", Base32Encoding.ToString32("foobar"));
            // no line yet (a register not set up): no code
            Assert.Null(RKWrapper.DecodeDEPLineForQR(null, null));
        }

        [Fact]
        public void CancellingAReceiptSignsItsAmountsNegative()
        {
            var vStorno = Receipt(DokumentStatus.Storniert, KassaUserControlResource.StornoVon + "Bon 7", TwoRates());

            Assert.Equal(-23m, vStorno.Brutto);
            var vSatz20 = RKHelper.CheckUst(vStorno, 0.2m);
            Assert.Equal(-12m, vSatz20);
            var vFields = RKWrapper.DecodeDEPLine(Sign(new RKWrapper(), Line(2, vSatz20, RKHelper.CheckUst(vStorno, 0.1m), "bon", 0)), RKHelper.RegKassenAes).Split('_');
            Assert.Equal(new[] { "-12,00", "-11,00" }, vFields.Skip(5).Take(2));
        }

        [Fact]
        public void CancellingReceiptOfAttachedPositionsSignsTheReceiptsAmountsNegated()
        {
            var vBon = Receipt(DokumentStatus.Bezahlt, null, TwoRates());
            // as StornoDokument makes it: the copied positions attached, not yet cached, prices negated
            var vStorno = new Dokument
            {
                ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Registrierkasse, Status = (int)DokumentStatus.Storniert,
                Referenz = KassaUserControlResource.StornoVon + vBon.Name
            };
            foreach (var vPosition in vBon.PositionList)
                vStorno.Position.Add(new Position { ID = Guid.NewGuid(), DokumentID = vStorno.ID, Index = vPosition.Index, Menge = vPosition.Menge,
                    Ustprozent = vPosition.Ustprozent, IstPreisBrutto = true, Brutto = -vPosition.Brutto, Netto = -vPosition.Netto });

            vStorno.Calc(true);
            vStorno.CalcUStItemList(true);

            Assert.Equal(-12m, RKHelper.CheckUst(vStorno, 0.2m));
            Assert.Equal(-RKHelper.CheckUst(vBon, 0.2m), RKHelper.CheckUst(vStorno, 0.2m));
            Assert.Equal(-RKHelper.CheckUst(vBon, 0.1m), RKHelper.CheckUst(vStorno, 0.1m));
        }

        [Fact]
        public void WithdrawalIsAListedRegisterBookingThatLowersTheBalance()
        {
            var vBuchung = BuchungDal.CreateDefault(BuchungTyp.EntnahmeRegKasse);
            vBuchung.Netto = -50m;
            vBuchung.Ust = 0;

            // the register lists bookings of type 14 as withdrawals, with their gross
            Assert.Equal(14, vBuchung.Typ);
            Assert.Equal(-50m, new Dokument { Brutto = vBuchung.Brutto }.GesamtPreisBrutto);
        }

        [Fact]
        public void ReceiptCopiedIntoAnInvoiceKeepsItsTotalsAndEndsPaid()
        {
            var vBon = Receipt(DokumentStatus.Bezahlt, null, TwoRates());
            var vRechnung = Receipt(DokumentStatus.Offen, null, TwoRates());
            vRechnung.Typ = (int)DokumentTyp.Rechnung;
            vRechnung.Calc(false);
            var vZahlung = BuchungDal.CreateDefault(BuchungTyp.Bareinnahme);
            vZahlung.Netto = vRechnung.Brutto;
            vZahlung.Ust = 0;
            vZahlung.Dokument_ID = vRechnung.ID;
            AppData.BuchungList.Load(new[] { vZahlung });

            vRechnung.CalcZahlungen();
            // the register's cash payment counts as the invoice's payment
            Assert.Equal(0m, vRechnung.OffenerBetrag);
            vRechnung.SetStatus((DokumentStatus)vBon.Status.Value);

            Assert.Equal(vBon.Brutto, vRechnung.Brutto);
            Assert.Equal(23m, vZahlung.Brutto);
            Assert.Equal((int)DokumentStatus.Bezahlt, vRechnung.Status);
        }
    }
}
