/*
 * Models one stored business document of any DokumentTyp, with its persisted columns, and turns
 * its positions into totals, VAT rows, payment state and a print model. Calc numbers the
 * non-removed positions and sums them per VAT rate, then applies the four ZuAbSchlag slots in
 * order (percentage, fixed, percentage, fixed) to reach Brutto, Netto and Ust. CalcUStItemList
 * repeats the slot logic per rate, and CalcZahlungen compares the linked payment bookings from
 * AppData.BuchungList with the gross total. CalcAll runs these three in that order on the cached
 * positions, because the single-rate VAT row copies Calc's totals and the payment check reads
 * Brutto. GenerateReportDokument reads the non-mapped results these methods leave behind and
 * copies them, with customer data, settings and texts, into a ReportDokument. SetStatus and
 * SetGesperrt append lines to Historie, and the date getters parse the latest timestamp of a
 * marker back out of it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Reports;

namespace SelroLor.DAL {
    [DebuggerDisplay("{Name}: {Brutto}  ")]

    public class Dokument : IEquatable<Dokument> {

        /// <summary>
        /// The navigation collections start as empty HashSets, so a new document can take bookings,
        /// positions and repetitions, and Calc(true) can enumerate Position before anything is
        /// loaded.
        /// </summary>
        public Dokument() {
            Buchung = new HashSet<Buchung>();
            Position = new HashSet<Position>();
            Wiederholungen = new HashSet<Wiederholung>();
        }

        #region db columns

        /// <summary>
        /// Key of the document; besides equality it selects the cached positions in
        /// AppData.PositionList and the bookings whose Dokument_ID matches.
        /// </summary>
        public Guid ID { get; set; }
        public DateTime? LastDateChanged { get; set; }
        public Guid? KundeID { get; set; }

        /// <summary>
        /// Holds a DokumentTyp value as int; the DokumentTyp property maps null to
        /// DokumentTyp.Alle, and GenerateReportDokument casts it directly.
        /// </summary>
        public int? Typ { get; set; }
        public string Name { get; set; }
        public DateTime? Datum { get; set; }
        /// <summary>
        /// Holds a DokumentStatus value as int; the four Gesperrt values mark a locked document and
        /// are kept by SetStatus when the status moves on.
        /// </summary>
        public int? Status { get; set; }
        public string Betreff { get; set; }
        public string Anrede { get; set; }
        public string Titel { get; set; }
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string Ansprechpartner { get; set; }
        public string Firma { get; set; }
        public string AdrStrasse { get; set; }
        public string AdrPlz { get; set; }
        public string AdrOrt { get; set; }
        public string AdrLand { get; set; }
        public string Haupttext { get; set; }
        public string Kopftext { get; set; }
        public string Extratext { get; set; }
        public string Schlusstext { get; set; }
        /// <summary>
        /// Brutto, Ust, Netto and Rabatt are overwritten by every Calc run, so values set from
        /// outside only last until the next calculation.
        /// </summary>
        public decimal? Brutto { get; set; }
        public decimal? Ust { get; set; }
        public decimal? Netto { get; set; }
        public decimal? Rabatt { get; set; }
        /// <summary>
        /// CalcZahlungen stores here the gross sum of the linked payments, or null when there are
        /// none; the amount still owed is OffenerBetrag, which subtracts this from the gross total.
        /// </summary>
        public decimal? Offen { get; set; }
        public string Waehrung { get; set; }
        /// <summary>
        /// Holds a MahnStatus value as int for MahnstatusText; CalcZahlungen sets it to null when
        /// the document becomes paid.
        /// </summary>
        public int? Mahnstatus { get; set; }
        /// <summary>
        /// Serves as the due date: the report prints it as Faellig and in ZusatzDatumText, and Calc
        /// counts ZahlungsverzugTage from it.
        /// </summary>
        public DateTime? Nextmahnung { get; set; }
        public string Reporttemplate { get; set; }
        public string LiefStrasse { get; set; }
        public string LiefPlz { get; set; }
        public string LiefOrt { get; set; }
        public string LiefLand { get; set; }
        public int? Nummer { get; set; }
        public string Uid { get; set; }
        public string Sachbearbeiter { get; set; }
        public string Steuernummer { get; set; }
        /// <summary>
        /// Calc checks it for the StornoVon resource text on cancelled cash-register documents, and
        /// reminders print it as the invoice reference.
        /// </summary>
        public string Referenz { get; set; }
        /// <summary>
        /// When not true, the report copies the billing address into the delivery address instead
        /// of using the Lief fields.
        /// </summary>
        public bool? LiefIstAdr { get; set; }
        public string Abteilung { get; set; }
        public string Kundenreferenz { get; set; }
        public string AdrPostfach { get; set; }
        public string LiefPostfach { get; set; }
        /// <summary>
        /// Slots 1 and 3 hold fractions that Calc multiplies with the running sums and the report
        /// prints as percentages, e.g. -0.1 for ten percent off; slots 2 and 4 hold fixed amounts.
        /// The texts are the printed labels.
        /// </summary>
        public string ZuAbSchlagText1 { get; set; }
        public decimal? ZuAbSchlagBetrag1 { get; set; }
        public string ZuAbSchlagText2 { get; set; }
        public decimal? ZuAbSchlagBetrag2 { get; set; }
        public string ZuAbSchlagText3 { get; set; }
        public decimal? ZuAbSchlagBetrag3 { get; set; }
        public string ZuAbSchlagText4 { get; set; }
        public decimal? ZuAbSchlagBetrag4 { get; set; }
        /// <summary>
        /// Read only by GenerateReportDokument, and only for the Rechnung types while VerrechneUst
        /// is on, to pick the VAT exemption text.
        /// </summary>
        public bool? KeineUSt { get; set; }
        /// <summary>
        /// Together with LeistungsdatumBis it forms a single date or a range; each side stands in
        /// for the other when one is missing.
        /// </summary>
        public DateTime? Leistungsdatum { get; set; }
        public DateTime? Zahldatum { get; set; }
        public string Anhang { get; set; }
        public DateTime? LeistungsdatumBis { get; set; }
        public bool? IstBrutto { get; set; }
        public string Kommentar { get; set; }
        /// <summary>
        /// Log text that only grows: SetStatus and SetGesperrt append lines that start with a
        /// newline, a G-formatted timestamp in Constants.DefCul and " - ". GetDatumFromHistorie
        /// reads timestamps back from it by position.
        /// </summary>
        public string Historie { get; set; }
        /// <summary>
        /// Free fields copied to the report; Feld5 is also printed as RegKassennummer.
        /// </summary>
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }

        public decimal? Zahl1 { get; set; }
        public decimal? Zahl2 { get; set; }
        public decimal? Zahl3 { get; set; }
        public decimal? Zahl4 { get; set; }
        public decimal? Zahl5 { get; set; }
        public DateTime? Datum1 { get; set; }
        public DateTime? Datum2 { get; set; }
        public DateTime? Datum3 { get; set; }

        /// <summary>
        /// Copies of the customer's free fields kept on the document; the report prints these, not
        /// the current values of the customer record.
        /// </summary>
        public string KundeFeld1 { get; set; }
        public string KundeFeld2 { get; set; }
        public string KundeFeld3 { get; set; }
        public string KundeFeld4 { get; set; }
        public string KundeFeld5 { get; set; }

        public decimal? KundeZahl1 { get; set; }
        public decimal? KundeZahl2 { get; set; }
        public decimal? KundeZahl3 { get; set; }
        public decimal? KundeZahl4 { get; set; }
        public decimal? KundeZahl5 { get; set; }
        public DateTime? KundeDatum1 { get; set; }
        public DateTime? KundeDatum2 { get; set; }
        public DateTime? KundeDatum3 { get; set; }

        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }

        public string KundeFeld6 { get; set; }
        public string KundeFeld7 { get; set; }
        public string KundeFeld8 { get; set; }
        public string AmazonXML { get; set; }

        /// <summary>
        /// Lazy navigation collections; GetZahlungen and GetBuchungen read AppData.BuchungList
        /// rather than Buchung.
        /// </summary>
        public virtual ICollection<Buchung> Buchung { get; set; }
        /// <summary>
        /// Read by Calc(true) and CalcUStItemList(true); the false paths and GenerateReportDokument
        /// use PositionList from the in-memory cache instead.
        /// </summary>
        public virtual ICollection<Position> Position { get; set; }
        public virtual Kunde Kunde { get; set; }
        public virtual ICollection<Wiederholung> Wiederholungen { get; set; }


        #endregion

        #region Calc
        /// <summary>
        /// A locked document stays locked: Offen, Bezahlt, Fällig and Storniert are stored as their
        /// Gesperrt counterparts, while any other target is stored as given. E.g. a document in
        /// GesperrtOffen asked for Bezahlt becomes GesperrtBezahlt, and the history line reads "von
        /// GesperrtOffen auf Bezahlt", because it names the requested status, not the stored one.
        /// </summary>
        public void SetStatus(DokumentStatus pStatus) {
            // The old name is taken before Status changes; Enum.GetName gives null for an int with
            // no matching member, which then formats as an empty name.
            var alt = Status == null ? null : Enum.GetName(typeof(DokumentStatus), Status);
            var neu = Enum.GetName(typeof(DokumentStatus), pStatus);
            if (IstGesperrt && pStatus == DokumentStatus.Offen) {
                Status = (int)DokumentStatus.GesperrtOffen;
            } else if (IstGesperrt && pStatus == DokumentStatus.Bezahlt) {
                Status = (int)DokumentStatus.GesperrtBezahlt;
            } else if (IstGesperrt && pStatus == DokumentStatus.Fällig) {
                Status = (int)DokumentStatus.GesperrtFällig;
            } else if (IstGesperrt && pStatus == DokumentStatus.Storniert) {
                Status = (int)DokumentStatus.GesperrtStorniert;
            } else {
                Status = (int)pStatus;
            }

            // The line has the layout timestamp, " - ", text, which GetDatumFromHistorie relies on
            // when it counts back from a marker.
            Historie += string.Format(Constants.DefCul, "\n{0:G} - Status: von {1} auf {2}, Sachbearbeiter: {3}", DateTime.Now, alt, neu, UserSettings.Sachbearbeiter);
        }

        /// <summary>
        /// Moves Offen, Bezahlt, Fällig and Storniert to their Gesperrt counterparts and leaves any
        /// other status, including null and an already locked one, as it is. The GoBGesperrt line
        /// is appended on every call, and GoBGeperrt reads the last one.
        /// </summary>
        public void SetGesperrt() {
            if (Status == (int)DokumentStatus.Offen) {
                Status = (int)DokumentStatus.GesperrtOffen;
            } else if (Status == (int)DokumentStatus.Bezahlt) {
                Status = (int)DokumentStatus.GesperrtBezahlt;
            } else if (Status == (int)DokumentStatus.Fällig) {
                Status = (int)DokumentStatus.GesperrtFällig;
            } else if (Status == (int)DokumentStatus.Storniert) {
                Status = (int)DokumentStatus.GesperrtStorniert;
            }
            Historie += string.Format(Constants.DefCul, "\n{0:G} - GoBGesperrt", DateTime.Now);
        }

        /// <summary>
        /// Recomputes the whole calculation from scratch: resets the sums, numbers the positions,
        /// aggregates them per VAT rate, applies the four document slots and derives the final
        /// totals. pIsAttached true reads the EF Position collection, false the cached PositionList
        /// filtered to this ID. Calling it again gives the same result as long as the positions and
        /// settings are unchanged.
        /// </summary>
        public void Calc(bool pIsAttached = true) {
            const Int32 flt = 1;

            // Stamped on every run, even when no amount changes.
            LastDateChanged = DateTime.Now;

            // All sums are reset first so that repeated runs never add onto the totals of an
            // earlier run.
            ArtikelNetto = new decimal();
            ArtikelBrutto = new decimal();
            ArtikelUst = new decimal();
            Netto = new decimal();
            Brutto = new decimal();
            Ust = new decimal();
            Rabatt = new decimal();

            // Counters for the "category.subcategory.article" numbers built by MakeItemString; a
            // counter left at 0 drops its part and every part after it.
            var kategorieIndex = 0;
            var subKatIndex = 0;
            var artikelIndex = 0;

            // Both sources leave out Removed positions and sort by Index; PositionList also
            // renumbers Index to 1..n on the cached objects as it is read.
            var mPList = pIsAttached ? Position.Where(x => x.Status != (int)PositionStatus.Removed).OrderBy(x => x.Index).ToList() : PositionList.Where(x => x.DokumentID == ID && x.Status != (int)PositionStatus.Removed).OrderBy(x => x.Index).ToList();

            // With no positions the numbering is skipped and all sums below come out as zero, so
            // only the fixed slots 2 and 4 can give a non-zero total.
            if (mPList.Count > 0) {
                // Starting from the first position's values means the first row never counts as a
                // change of category; the i == 0 branches below then force the counters to their
                // starting values.
                var currKat = mPList[0].Kategorie.ToNullString();
                var currSubKat = mPList[0].Subkategorie;

                for (var i = 0; i < mPList.Count; i++) {
                    var position = mPList[i];
                    // A cancelled cash-register document whose Referenz contains the StornoVon
                    // text gets Netto, Brutto and Ustbetrag of each position set to the negation
                    // of Helpers.Abs of the stored value, before RenewPreise recalculates the
                    // position.
                    if (Typ == (int) DokumentTyp.Registrierkasse && Status == (int) DokumentStatus.Storniert &&
                        (Referenz?.Contains(UserControls.Localization.KassaUserControlResource.StornoVon) ?? false)) {
                        position.Netto = -Helpers.Abs(position.Netto);
                        position.Brutto = -Helpers.Abs(position.Brutto);
                        position.Ustbetrag = -Helpers.Abs(position.Ustbetrag);
                    }

                    // The sums below read the Gesamt values of these same position objects after
                    // this call, so it has to come before the aggregation.
                    position.RenewPreise();

                    var kat = position.Kategorie.ToNullString();
                    var sub = position.Subkategorie.ToNullString();

                    // Positions without category and subcategory get the next top-level number and
                    // reset the lower counters, e.g. three of them in a row are numbered "1", "2"
                    // and "3".
                    if ((kat == string.Empty) && (sub == string.Empty)) {
                        kategorieIndex++;
                        subKatIndex = 0;
                        artikelIndex = 0;
                        if (i == 0) {
                            kategorieIndex = 1;
                        }
                    }

                    // Subcategory without category: a change of subcategory starts a new
                    // subcategory number with article 1, while further rows in the same
                    // subcategory count the article up.
                    if ((kat == string.Empty) && (sub != string.Empty)) {
                        if (i == 0) {
                            kategorieIndex = 1;
                            subKatIndex = 1;

                        }

                        if (kat != currKat) {
                            kategorieIndex++;
                            subKatIndex = 1;
                        }

                        if (currSubKat != sub) {
                            subKatIndex++;
                            artikelIndex = 1;
                        }
                        else { artikelIndex++; }
                    }

                    // Category without subcategory: the subcategory counter serves as the item
                    // counter inside the category and the article part stays 0. E.g. two rows in A
                    // then one in B give "1.1", "1.2", then "2.1", because the change to B resets
                    // the counter to 0 before it is raised.
                    if ((kat != string.Empty) && (sub == string.Empty)) {
                        if (kat != currKat) {
                            kategorieIndex++;
                            artikelIndex = 0;
                            subKatIndex = 0;
                        }

                        if (currSubKat != sub) { artikelIndex = 0; }

                        subKatIndex++;

                        if (i == 0) {
                            kategorieIndex = 1;
                            subKatIndex = 1;
                        }
                    }

                    // Category and subcategory: rows A/x, A/x, A/y, B/x give "1.1.1", "1.1.2",
                    // "1.2.1", "2.1.1", since a new category restarts both lower counters at 1 and
                    // a new subcategory only the article counter.
                    if ((kat != string.Empty) && (sub != string.Empty)) {
                        if (kat != currKat) {
                            kategorieIndex++;
                            subKatIndex = 1;
                            artikelIndex = 1;
                        }
                        else if (currSubKat != sub) {
                            subKatIndex++;
                            artikelIndex = 1;
                        }
                        else { artikelIndex++; }

                        if (i == 0) {
                            kategorieIndex = 1;
                            subKatIndex = 1;
                            artikelIndex = 1;
                        }
                    }

                    // The values of this row become the comparison base for the next row, so
                    // numbering depends on the order by Index.
                    currSubKat = sub;
                    currKat = kat;
                    // MakeItemString drops trailing zero parts, so the same counters can give "2",
                    // "2.1" or "2.1.3".
                    position.PositionIndex = MakeItemString(kategorieIndex, subKatIndex, artikelIndex);
                }
            }

            // Gross mode sums gross amounts and unrounded VAT per rate, leaving out positions
            // marked IstAlternativ, rounds the VAT once over all rates and derives net as the
            // difference, e.g. gross 120 with VAT 20 gives net 100.
            if (AppSettings.PreiseSindBrutto) {
                var gList = (from vLine in mPList where vLine.IstAlternativ != true group vLine by vLine.Ustprozent
                    into vG select new {UstProzent = vG.Key, Brutto = vG.Sum(pOsition => pOsition.BruttoGesamt), Ust = vG.Sum(pOsition => pOsition.UstGesamtUngerundet), Count = vG.Count()}).ToList();
                ArtikelBrutto = gList.Sum(pX => pX.Brutto);
                ArtikelUst = gList.Sum(pX => pX.Ust).RoundTo2Decimal();
                ArtikelNetto = ArtikelBrutto - ArtikelUst;
            } else {
                // Net mode takes the VAT of each rate group as its unrounded net sum times the
                // rate, e.g. net 50 and 50 at 0.2 give VAT 20 and gross 120. A group with a null
                // rate gives a null product, which Sum skips, so it adds net but no VAT.
                var gList = (from vLine in mPList where vLine.IstAlternativ != true group vLine by vLine.Ustprozent into vG select new {Netto = vG.Sum(pOsition => pOsition.NettoGesamt), UstProzent = vG.Key, Ust = vG.Sum(pOsition => pOsition.NettoGesamtUngerundet) * vG.Key, Count = vG.Count()}).ToList();
                ArtikelNetto = gList.Sum(pX => pX.Netto);
                ArtikelUst = gList.Sum(pX => pX.Ust).RoundTo2Decimal();
                ArtikelBrutto = ArtikelNetto + ArtikelUst;
            }

            // Unlike the totals above, these discount sums run over all positions, alternative
            // ones included.
            Rabatt = mPList.Sum(pX => pX.RabattGesamt);
            ArtikelRabatt = Rabatt;
            ArtikelRabattBrutto = mPList.Sum(pX => pX.RabattBrutto);
            ArtikelRabattNetto = mPList.Sum(pX => pX.RabattNetto);
            ArtikelRabattUst = ArtikelRabattBrutto - ArtikelRabattNetto;

            // The contribution margin of non-alternative positions; a zero sum is stored as null,
            // and the addition at the end of Calc leaves a null value null.
            Deckungsbeitrag = mPList.Where(pX => pX.IstAlternativ != true).Sum(pX => pX.Deckungsbeitrag.GetValueOrDefault(decimal.Zero));
            if (Deckungsbeitrag == new decimal()) {
                Deckungsbeitrag = null;
            }

            // The four slots compound in order: slot 1 is a percentage of the article sum, slot 2
            // a fixed amount, slot 3 a percentage of the article sum plus slots 1 and 2, slot 4 a
            // fixed amount. A fixed amount carries VAT in proportion to the sum it is set against,
            // through the ratio in RabattProzent or RabattProzent2.
            switch (AppSettings.PreiseSindBrutto) {
                case true:
                    // Worked example: ArtikelBrutto 120 and ArtikelUst 20 with slot 1 at -0.1 give
                    // -12 gross, -2 VAT and -10 net; slot 2 at -10.8 then gives the ratio -10.8 /
                    // 108 = -0.1, so -1.8 VAT and -9 net, and the totals end at Brutto 97.2, Ust
                    // 16.2 and Netto 81.
                    RabattProzentBetragBrutto = (ArtikelBrutto * ZuAbSchlagBetrag1).RoundTo2Decimal();
                    // The VAT part of slot 1 is not rounded here, only its gross amount.
                    RabattProzentBetragUst = ArtikelUst * ZuAbSchlagBetrag1;
                    RabattProzentBetragNetto = RabattProzentBetragBrutto - RabattProzentBetragUst;

                    // Reset on every run so a ratio from an earlier run cannot reach slot 2's VAT
                    // when slot 2 is now null; a null ratio makes RabattFixBetragUst null as well.
                    RabattProzent = null;
                    if (ZuAbSchlagBetrag2 != null) {
                        RabattProzent = Helpers.Divide(ZuAbSchlagBetrag2, ArtikelBrutto + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero), flt);
                    }

                    RabattFixBetragBrutto = ZuAbSchlagBetrag2;
                    RabattFixBetragUst = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero)) * RabattProzent;
                    RabattFixBetragNetto = RabattFixBetragBrutto - RabattFixBetragUst;

                    // Slot 3 is taken on the sum after slots 1 and 2, e.g. -0.05 on 120 - 12 -
                    // 10.8 = 97.2 gives -4.86.
                    var rabattProzentBetrag2Brutto = (ArtikelBrutto + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero) + RabattFixBetragBrutto.GetValueOrDefault(decimal.Zero)) * ZuAbSchlagBetrag3;
                    RabattProzentBetrag2Brutto = rabattProzentBetrag2Brutto.RoundTo2Decimal();

                    var rabattProzentBetrag2Ust = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetragUst.GetValueOrDefault(decimal.Zero)) * ZuAbSchlagBetrag3;
                    RabattProzentBetrag2Ust = rabattProzentBetrag2Ust;
                    RabattProzentBetrag2Netto = RabattProzentBetrag2Brutto - RabattProzentBetrag2Ust;

                    RabattProzent2 = null;
                    if (ZuAbSchlagBetrag4 != null) {
                        // The base for slot 4's ratio includes slots 1, 2 and 3, so the fixed
                        // amount is split against the sum already adjusted by all three.
                        RabattProzent2 =
                            Helpers.Divide(ZuAbSchlagBetrag4, ArtikelBrutto + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Brutto.GetValueOrDefault(decimal.Zero) + RabattFixBetragBrutto.GetValueOrDefault(decimal.Zero), flt);
                    }

                    RabattFixBetrag2Brutto = ZuAbSchlagBetrag4;
                    RabattFixBetrag2Ust = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetragUst.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Ust.GetValueOrDefault(decimal.Zero)) * RabattProzent2;
                    RabattFixBetrag2Netto = RabattFixBetrag2Brutto - RabattFixBetrag2Ust;

                    // Null slots count as zero, so the document adjustment is the plain sum of
                    // whatever slots are set.
                    DokumentRabattBrutto = RabattFixBetragBrutto.GetValueOrDefault(decimal.Zero) + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero) + RabattFixBetrag2Brutto.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Brutto.GetValueOrDefault(decimal.Zero);
                    DokumentRabattUst = RabattFixBetragUst.GetValueOrDefault(decimal.Zero) + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetrag2Ust.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Ust.GetValueOrDefault(decimal.Zero);
                    DokumentRabattNetto = DokumentRabattBrutto - DokumentRabattUst;

                    // RabattBrutto and RabattUst are the document adjustments minus the summed
                    // article discounts.
                    RabattBrutto = DokumentRabattBrutto.GetValueOrDefault(decimal.Zero) - ArtikelRabattBrutto.GetValueOrDefault(decimal.Zero);
                    RabattUst = DokumentRabattUst.GetValueOrDefault(decimal.Zero) - ArtikelRabattUst.GetValueOrDefault(decimal.Zero);
                    RabattNetto = RabattBrutto - RabattUst;

                    // The final gross and VAT are each rounded and net is their difference, so in
                    // this mode gross and VAT are the figures that match the rounded sums.
                    Brutto = (ArtikelBrutto.GetValueOrDefault(decimal.Zero) + DokumentRabattBrutto).RoundTo2Decimal();
                    Ust = (ArtikelUst.GetValueOrDefault(decimal.Zero) + DokumentRabattUst).RoundTo2Decimal();
                    Netto = Brutto - Ust;
                    break;
                // Net mode mirrors the gross case on the net base; with ArtikelNetto 100,
                // ArtikelUst 20 and slot 1 at -0.1, slot 1 is -10 net, -2 VAT and -12 gross.
                case false:
                    RabattProzentBetragNetto = (ArtikelNetto * ZuAbSchlagBetrag1).RoundTo2Decimal();
                    RabattProzentBetragUst = ArtikelUst * ZuAbSchlagBetrag1;
                    RabattProzentBetragBrutto = RabattProzentBetragNetto + RabattProzentBetragUst;

                    RabattProzent = null;
                    if (ZuAbSchlagBetrag2 != null) {
                        // The ratio for the fixed slot is taken against gross sums in this mode
                        // too, so slot 2 is split as a gross amount into its VAT part and the net
                        // remainder.
                        RabattProzent = Helpers.Divide(ZuAbSchlagBetrag2, ArtikelBrutto + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero), flt);
                    }

                    RabattFixBetragBrutto = ZuAbSchlagBetrag2;
                    RabattFixBetragUst = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero)) * RabattProzent;
                    RabattFixBetragNetto = RabattFixBetragBrutto - RabattFixBetragUst;

                    // Slot 1 is rounded again only after slot 2's ratio has been computed, so slot
                    // 2's VAT share uses the unrounded VAT of slot 1; gross is then rebuilt from
                    // the rounded parts.
                    RabattProzentBetragNetto = RabattProzentBetragNetto.RoundTo2Decimal();
                    RabattProzentBetragUst = RabattProzentBetragUst.RoundTo2Decimal();
                    RabattProzentBetragBrutto = RabattProzentBetragNetto + RabattProzentBetragUst;

                    var rabattProzentBetrag2Netto = (ArtikelNetto + RabattProzentBetragNetto.GetValueOrDefault(decimal.Zero) + RabattFixBetragNetto.GetValueOrDefault(decimal.Zero)) * ZuAbSchlagBetrag3;
                    RabattProzentBetrag2Netto = rabattProzentBetrag2Netto.RoundTo2Decimal();

                    // Assigns the local declared in the gross case; all sections of a switch share
                    // one scope, so it cannot be declared a second time here.
                    rabattProzentBetrag2Ust = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetragUst.GetValueOrDefault(decimal.Zero)) * ZuAbSchlagBetrag3;
                    RabattProzentBetrag2Ust = rabattProzentBetrag2Ust;
                    RabattProzentBetrag2Brutto = RabattProzentBetrag2Netto + RabattProzentBetrag2Ust;

                    RabattProzent2 = null;
                    if (ZuAbSchlagBetrag4 != null) {
                        RabattProzent2 =
                            Helpers.Divide(ZuAbSchlagBetrag4, ArtikelBrutto + RabattProzentBetragBrutto.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Brutto.GetValueOrDefault(decimal.Zero) + RabattFixBetragBrutto.GetValueOrDefault(decimal.Zero), flt);
                    }

                    RabattFixBetrag2Brutto = ZuAbSchlagBetrag4;
                    RabattFixBetrag2Ust = (ArtikelUst + RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetragUst.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Ust.GetValueOrDefault(decimal.Zero)) * RabattProzent2;
                    RabattFixBetrag2Netto = RabattFixBetrag2Brutto - RabattFixBetrag2Ust;

                    // Slot 3 is rounded only after slot 4's ratio has been computed from its
                    // unrounded value, in the same way as slot 1 above.
                    RabattProzentBetrag2Netto = RabattProzentBetrag2Netto.RoundTo2Decimal();
                    RabattProzentBetrag2Ust = RabattProzentBetrag2Ust.RoundTo2Decimal();
                    RabattProzentBetrag2Brutto = RabattProzentBetrag2Netto + RabattProzentBetrag2Ust;

                    // Null slots count as zero; gross is rebuilt from net plus VAT instead of
                    // being summed separately.
                    DokumentRabattNetto = RabattProzentBetragNetto.GetValueOrDefault(decimal.Zero) + RabattFixBetragNetto.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Netto.GetValueOrDefault(decimal.Zero) + RabattFixBetrag2Netto.GetValueOrDefault(decimal.Zero);
                    DokumentRabattUst = RabattProzentBetragUst.GetValueOrDefault(decimal.Zero) + RabattFixBetragUst.GetValueOrDefault(decimal.Zero) + RabattProzentBetrag2Ust.GetValueOrDefault(decimal.Zero) + RabattFixBetrag2Ust.GetValueOrDefault(decimal.Zero);
                    DokumentRabattBrutto = DokumentRabattNetto + DokumentRabattUst;

                    RabattNetto = DokumentRabattNetto.GetValueOrDefault(decimal.Zero) - ArtikelRabattNetto.GetValueOrDefault(decimal.Zero);
                    RabattUst = DokumentRabattUst.GetValueOrDefault(decimal.Zero) - ArtikelRabattUst.GetValueOrDefault(decimal.Zero);
                    RabattBrutto = RabattNetto + RabattUst;

                    // Net and VAT are each rounded and gross is their sum, the counterpart of the
                    // gross-mode order above.
                    Netto = Helpers.RoundTo2Decimal(ArtikelNetto.GetValueOrDefault(decimal.Zero) + DokumentRabattNetto.GetValueOrDefault(decimal.Zero));
                    Ust = Helpers.RoundTo2Decimal(ArtikelUst.GetValueOrDefault(decimal.Zero) + DokumentRabattUst.GetValueOrDefault(decimal.Zero));
                    Brutto = Netto + Ust;
                    break;
            }

            // Document-level net adjustments change the contribution margin, e.g. a net discount
            // of -19 lowers it by 19.
            Deckungsbeitrag += DokumentRabattNetto.GetValueOrDefault(decimal.Zero);

            // Rabatt ends up as the document discount net of article discounts, in the mode's own
            // basis. The total derived from the other two, net in gross mode and gross in net
            // mode, is computed again and, with RappenRundung on, passed through RappenRundung as
            // well.
            if (AppSettings.PreiseSindBrutto) {
                Rabatt = RabattBrutto;
                if (AppSettings.RappenRundung) {
                    Netto = (Brutto - Ust).RoundTo2Decimal().RappenRundung();
                }
                else {
                    Netto = (Brutto - Ust).RoundTo2Decimal();
                }
            }
            else {
                Rabatt = RabattNetto;
                if (AppSettings.RappenRundung) {
                    Brutto = (Netto + Ust).RoundTo2Decimal().RappenRundung();
                }
                else {
                    Brutto = (Netto + Ust).RoundTo2Decimal();
                }
            }

            // Kept separately for the report's GesamtMwStSumme.
            GesamtUst = Ust;

            // Subtracting from a null Nextmahnung gives null, so documents without a due date are
            // skipped.
            var tage = (DateTime.Now.Date - Nextmahnung);

            if (tage != null) {
                // Only a due date in the past writes the delay, e.g. 3 for a due date three days
                // ago; on or before the due date the earlier value of ZahlungsverzugTage stays as
                // it was.
                if (tage.Value.Days > 0) {
                    ZahlungsverzugTage = tage.Value.Days;
                }
            }
        }

        /// <summary>
        /// Order matters: Calc sets Netto and Ust, which a single-rate UStItemList copies, and
        /// CalcZahlungen compares payments with GesamtPreisBrutto from Brutto. All three read the
        /// cached positions, not the EF collection.
        /// </summary>
        public void CalcAll() {
            Calc(false);
            CalcUStItemList(false);
            CalcZahlungen();
        }

        /// <summary>
        /// Builds the print model from the stored fields and from the results that Calc and
        /// CalcUStItemList leave behind, so they have to run first. Any exception is logged and
        /// shown in a message box, and the model filled so far is still returned.
        /// pGenerateZahlungen false skips loading the payment list.
        /// </summary>
        public ReportDokument GenerateReportDokument(bool pGenerateZahlungen = true) {
            const int flt = 1;

            var ret = new ReportDokument();
            // Per-rate VAT and net sums of the printed non-alternative positions, filled through
            // AddPos and read by the USt1 to USt3 blocks.
            var mMwstDictionary = new Dictionary<decimal?, MwStCounter>();

            try {
                #region Rechnungsdaten

                // The extra date line is only written when both type and due date are set; Vertrag
                // uses the Mahnung text setting, and types not listed here leave the text unset.
                if ((Typ != null) && (Nextmahnung != null)) {
                    switch ((DokumentTyp) Typ) {
                        case DokumentTyp.Angebot:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextAngebot}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Rechnung:
                        case DokumentTyp.Rechnung2:
                        case DokumentTyp.Rechnung3:
                        case DokumentTyp.Rechnung4:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextRechnung}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Auftragsbestätigung:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextAuftragsbestätigung}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Lieferschein:
                        case DokumentTyp.Wareneingang:
                        case DokumentTyp.OffenerAuftrag:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextLieferschein}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Gutschrift:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextGutschrift}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Zahlungserinnerung:
                        case DokumentTyp.ErsteMahnung:
                        case DokumentTyp.LetzteMahnung:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextMahnung}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Vertrag:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextMahnung}: {Nextmahnung:d}";
                            break;
                        case DokumentTyp.Bestellung:
                            ret.Dokument.ZusatzDatumText = $"{AppSettings.AddtionalDateTextBestellung}: {Nextmahnung:d}";
                            break;
                    }
                }

                ret.Dokument.Id = ID;
                ret.Dokument.Typ = Helpers.GetDokumentName(Typ);
                ret.Dokument.Nummer = Nummer;
                ret.Dokument.Name = Name;
                ret.Dokument.RegKassennummer = Feld5;
                ret.Dokument.Datum = Datum;

                if (Datum != null) {
                    // Day, month and year are also copied one by one for templates that print them
                    // separately.
                    ret.Dokument.Tag = Datum.Value.Day;
                    ret.Dokument.Monat = Datum.Value.Month;
                    ret.Dokument.Jahr = Datum.Value.Year;

                ret.Dokument.Zahldatum = Zahldatum;
                // Each side falls back on the other, so a single date prints as a range of one
                // day.
                ret.Dokument.Leistungsdatum = Leistungsdatum ?? LeistungsdatumBis;
                ret.Dokument.LeistungsdatumBis = LeistungsdatumBis ?? Leistungsdatum;
                // Gedruckt is the last "Druck" timestamp in Historie; any earlier print marks this
                // output as a duplicate.
                ret.Dokument.Gedruckt = Gedruckt;
                if (ret.Dokument.Gedruckt != null) {
                    ret.Dokument.IstDuplikat = true;
                    ret.Dokument.DuplikatText = "Duplikat";
                } else {
                    ret.Dokument.IstDuplikat = false;
                }

                // Without a start date, only an end date prints as a single Leistungsdatum, and
                // with neither date the invoice types print the configured text; with a start date
                // the text is a single date or a range.
                if (Leistungsdatum == null) {
                    ret.Dokument.LeistungsdatumText = AppSettings.LeistungsdatumText;
                    if (LeistungsdatumBis != null) {
                        ret.Dokument.LeistungsZeitraumText = $"Leistungsdatum: {LeistungsdatumBis:d}";
                    } else if (Typ == (int) DokumentTyp.Rechnung || Typ == (int) DokumentTyp.Rechnung2 || Typ == (int) DokumentTyp.Rechnung3 || Typ == (int) DokumentTyp.Rechnung4) {
                        ret.Dokument.LeistungsZeitraumText = AppSettings.LeistungsdatumText;
                    }
                } else {
                    if (LeistungsdatumBis == null) {
                        ret.Dokument.LeistungsZeitraumText = $"Leistungsdatum: {Leistungsdatum:d}";
                    } else {
                        ret.Dokument.LeistungsZeitraumText = $"Leistungszeitraum: {Leistungsdatum:d} - {LeistungsdatumBis:d} ";
                    }
                }

                // The printed status is the enum name; an int with no matching DokumentStatus
                // member gives a null name.
                if (Status == null) {
                    ret.Dokument.Status = string.Empty;
                    ret.Dokument.StatusCode = 0;
                }
                else {
                    ret.Dokument.Status = Enum.GetName(typeof(DokumentStatus), Status);
                    ret.Dokument.StatusCode = Status ?? 0;
                }
                ret.Dokument.Betreff = Betreff.WhitespaceToNullString();
                ret.Dokument.Waehrungsymbol = Waehrung;

                ret.Dokument.Referenz = Referenz.WhitespaceToNullString();
                ret.Dokument.Sachbearbeiter = Sachbearbeiter.WhitespaceToNullString();
                // Replaced further down by the Steuernummer copied from the customer record.
                ret.Dokument.Steuernummer = Steuernummer;

                // Only a non-blank Sachbearbeiter is put into the configured format string, which
                // gets the name as its first argument.
                if (!String.IsNullOrWhiteSpace(Sachbearbeiter)) {
                    ret.Dokument.SachbearbeiterText = string.Format(AppSettings.SachbearbeiterFortmatText, Sachbearbeiter);
                }

                ret.Dokument.Faellig = Nextmahnung;

                #endregion

                #region Kundendaten

                // The printed customer starts as a copy of the cached customer record, and then
                // the names, UID and addresses stored on the document overwrite it, so the print
                // shows what was saved with the document.
                ret.Kunde = new Kunde();

                // The customer found here is also used below for the VAT exemption text, and that
                // branch handles it being null.
                var kunde = AppData.KundeList.Get(KundeID);
                KundeDal.CopyFields(kunde, ret.Kunde, true);

                ret.Kunde.Firma = Firma;
                ret.Kunde.Abteilung = Abteilung;
                ret.Kunde.Anrede = Anrede;
                ret.Kunde.Titel = Titel;
                ret.Kunde.Vorname = Vorname;
                ret.Kunde.Nachname = Nachname;
                ret.Kunde.Kundenreferenz = Kundenreferenz;

                ret.Kunde.Uid = Uid;
                // HatUid is read later together with HatUSt to form HatUidUndUSt.
                ret.Dokument.HatUid = !string.IsNullOrWhiteSpace(ret.Kunde.Uid);

                ret.Kunde.ReAd.Strasse = AdrStrasse;
                ret.Kunde.ReAd.Postfach = AdrPostfach;
                ret.Kunde.ReAd.Plz = AdrPlz;
                ret.Kunde.ReAd.Ort = AdrOrt;
                ret.Kunde.ReAd.Land = AdrLand;

                ret.Kunde.LiAd.Strasse = LiefStrasse;
                ret.Kunde.LiAd.Postfach = LiefPostfach;
                ret.Kunde.LiAd.Plz = LiefPlz;
                ret.Kunde.LiAd.Ort = LiefOrt;
                ret.Kunde.LiAd.Land = LiefLand;

                ret.Kunde.Zahl1 = KundeZahl1;
                ret.Kunde.Zahl2 = KundeZahl2;
                ret.Kunde.Zahl3 = KundeZahl3;
                ret.Kunde.Zahl4 = KundeZahl4;
                ret.Kunde.Zahl5 = KundeZahl5;
                ret.Kunde.Feld1 = KundeFeld1;
                ret.Kunde.Feld2 = KundeFeld2;
                ret.Kunde.Feld3 = KundeFeld3;
                ret.Kunde.Feld4 = KundeFeld4;
                ret.Kunde.Feld5 = KundeFeld5;
                ret.Kunde.Feld6 = KundeFeld6;
                ret.Kunde.Feld7 = KundeFeld7;
                ret.Kunde.Feld8 = KundeFeld8;
                ret.Kunde.Datum1 = KundeDatum1;
                ret.Kunde.Datum2 = KundeDatum2;
                ret.Kunde.Datum3 = KundeDatum3;

                // wenn die zum rechtn setzte landesbezeiung von der kunden landes bezeichnung abweicht dann nicht löschen
                if (!String.IsNullOrWhiteSpace(AppSettings.LandRichtAdr)) {
                    // The comparison is case-insensitive through ToUpper; a billing country equal
                    // to the configured one or blank removes the country from both printed
                    // addresses, any other country upper-cases city and country in both.
                    if ((ret.Kunde.ReAd.Land ?? "").ToUpper() == (AppSettings.LandRichtAdr ?? "").ToUpper() ||
                        String.IsNullOrWhiteSpace(ret.Kunde.ReAd.Land)) {
                        ret.Kunde.LiAd.Land = string.Empty;
                        ret.Kunde.ReAd.Land = string.Empty;
                    }
                    else { // in großbuchstaben setzten
                        ret.Kunde.ReAd.Ort = (ret.Kunde.ReAd.Ort ?? "").ToUpper();
                        ret.Kunde.ReAd.Land = (ret.Kunde.ReAd.Land ?? "").ToUpper();
                        ret.Kunde.LiAd.Ort = (ret.Kunde.LiAd.Ort ?? "").ToUpper();
                        ret.Kunde.LiAd.Land = (ret.Kunde.LiAd.Land ?? "").ToUpper();
                    }
                }

                // When LiefIstAdr is not true, the delivery address is a copy of the billing
                // address as adjusted above; otherwise LiefAd gets the raw Lief fields, without
                // the upper-casing applied to LiAd.
                ret.Kunde.LiefIstAdr = LiefIstAdr ?? false;
                if (LiefIstAdr != true) {
                    ret.Kunde.LiAd.Strasse = ret.Kunde.ReAd.Strasse;
                    ret.Kunde.LiAd.Postfach = ret.Kunde.ReAd.Postfach;
                    ret.Kunde.LiAd.Plz = ret.Kunde.ReAd.Plz;
                    ret.Kunde.LiAd.Ort = ret.Kunde.ReAd.Ort;
                    ret.Kunde.LiAd.Land = ret.Kunde.ReAd.Land;
                } else {
                    ret.Kunde.LiefAd.Strasse = LiefStrasse;
                    ret.Kunde.LiefAd.Postfach = LiefPostfach;
                    ret.Kunde.LiefAd.Plz = LiefPlz;
                    ret.Kunde.LiefAd.Ort = LiefOrt;
                    ret.Kunde.LiefAd.Land = LiefLand;
                }

                // The contact fields come from the cached customer, not from the document.
                ret.Kunde.Email = ret.Kunde.Email.WhitespaceToNullString();
                ret.Kunde.Email2 = ret.Kunde.Email2.WhitespaceToNullString();
                ret.Kunde.Homepage = ret.Kunde.Homepage.WhitespaceToNullString();
                ret.Kunde.Telefon = ret.Kunde.Telefon.WhitespaceToNullString();
                ret.Kunde.Mobil = ret.Kunde.Mobil.WhitespaceToNullString();
                ret.Kunde.Fax = ret.Kunde.Fax.WhitespaceToNullString();

                ret.Dokument.Steuernummer = ret.Kunde.Steuernummer;

                #endregion

                #region Freifelder

                ret.Dokument.Feld1 = Feld1.WhitespaceToNullString();
                ret.Dokument.Feld2 = Feld2.WhitespaceToNullString();
                ret.Dokument.Feld3 = Feld3.WhitespaceToNullString();
                ret.Dokument.Feld4 = Feld4.WhitespaceToNullString();
                ret.Dokument.Feld5 = Feld5.WhitespaceToNullString();
                ret.Dokument.Feld6 = Feld6.WhitespaceToNullString();
                ret.Dokument.Feld7 = Feld7.WhitespaceToNullString();
                ret.Dokument.Feld8 = Feld8.WhitespaceToNullString();
                ret.Dokument.Zahl1 = Zahl1;
                ret.Dokument.Zahl2 = Zahl2;
                ret.Dokument.Zahl3 = Zahl3;
                ret.Dokument.Zahl4 = Zahl4;
                ret.Dokument.Zahl5 = Zahl5;
                ret.Dokument.Datum1 = Datum1;
                ret.Dokument.Datum2 = Datum2;
                ret.Dokument.Datum3 = Datum3;

                #endregion

                #region Got Kundennamen

                // These are derived from the document's own name and address fields through the
                // getters further down.
                ret.Dokument.KundenBezeichnung = KundenBezeichnung;
                ret.Dokument.AnredeTitleName = AnredeTitleName;
                ret.Dokument.AdresseGesamt = AdresseGesamt;
                ret.Dokument.LiefAdresseGesamt = LiefAdresseGesamt;

                #endregion

                ret.Dokument.Kommentar = Kommentar;
                ret.Dokument.Historie = Historie;

                #region Freifelder Kunde

                ret.Dokument.KundeZahl1 = KundeZahl1;
                ret.Dokument.KundeZahl2 = KundeZahl2;
                ret.Dokument.KundeZahl3 = KundeZahl3;
                ret.Dokument.KundeZahl4 = KundeZahl4;
                ret.Dokument.KundeZahl5 = KundeZahl5;

                ret.Dokument.KundeFeld1 = KundeFeld1.WhitespaceToNullString();
                ret.Dokument.KundeFeld2 = KundeFeld2.WhitespaceToNullString();
                ret.Dokument.KundeFeld3 = KundeFeld3.WhitespaceToNullString();
                ret.Dokument.KundeFeld4 = KundeFeld4.WhitespaceToNullString();
                ret.Dokument.KundeFeld5 = KundeFeld5.WhitespaceToNullString();
                ret.Dokument.KundeFeld6 = KundeFeld6.WhitespaceToNullString();
                ret.Dokument.KundeFeld7 = KundeFeld7.WhitespaceToNullString();
                ret.Dokument.KundeFeld8 = KundeFeld8.WhitespaceToNullString();

                ret.Dokument.Datum1 = Datum1;
                ret.Dokument.Datum2 = Datum2;
                ret.Dokument.Datum3 = Datum3;

                #endregion

                // Starts false and turns true once a printed position has a category number above
                // 1.
                ret.Dokument.HatZwischenSummen = false;

                #region Artikelpositionen

                // Always reads the cached PositionList, whatever source Calc used, and includes
                // alternative positions, which are marked and left out of totals below.
                foreach (var position in PositionList.OrderBy(pX => pX.Index)) {
                    position.RenewPreise();
                    var artikelPosition = new CyriVel.Reports.ReportPositionen {
                        Name = position.Name,
                        PositonIndex = position.PositionIndex,
                        Beschreibung = position.Beschreibung,
                        BeschreibungRft = position.RtfText,
                        Menge = position.Menge,
                        Aufmasz = position.Aufmass,
                        Einheit = position.Einheit,
                        Kategorie = position.Kategorie,
                        SubKategorie = position.Subkategorie,
                        ProduktId = position.ProduktID,
                        IstAlternativ = position.IstAlternativ
                    };

                    // An alternative position's name gets the configured text, through
                    // string.Format when it contains "{0}", otherwise as a prefix, e.g.
                    // "Alternative" and "Tisch" give "Alternative - Tisch".
                    if (artikelPosition.IstAlternativ == true && !String.IsNullOrWhiteSpace(AppSettings.AlternativText)) {
                        if (AppSettings.AlternativText.Contains("{0}")) {
                            artikelPosition.Name = string.Format(AppSettings.AlternativText, artikelPosition.Name);
                        }
                        else {
                            artikelPosition.Name = AppSettings.AlternativText + " - " + artikelPosition.Name;
                        }
                        
                    }

                    // The category number is the part before the first dot, e.g. "2.1.3" gives 2.
                    // An index without a dot counts as category 1 until some position has shown a
                    // category above 1, after which the whole index is parsed.
                    if (position.PositionIndex.ToNullString().IndexOf(".") > 0) {
                        artikelPosition.KategorieIndex = position.PositionIndex.Substring(0, position.PositionIndex.IndexOf(".")).GetInteger() ?? 0;

                        if (artikelPosition.KategorieIndex > 1) {
                            ret.Dokument.HatZwischenSummen = true;
                        }
                    } else {
                        if (!ret.Dokument.HatZwischenSummen) {
                            artikelPosition.KategorieIndex = 1;
                        }
                        else {
                            artikelPosition.KategorieIndex = position.PositionIndex.GetInteger() ?? 0;
                        }
                    }


                    // Unit prices in both bases: a gross-priced position with Brutto 12, no Rabatt
                    // and rate 0.2 gives net 10; a net-priced one with Netto 10 gives gross 12.
                    if (position.IstPreisBrutto == true) {
                        artikelPosition.BruttoPreis = position.Brutto - position.Rabatt;
                        artikelPosition.NettoPreis = artikelPosition.BruttoPreis / ((decimal) flt + position.Ustprozent);
                    } else {
                        artikelPosition.NettoPreis = position.Netto - (position.Rabatt ?? decimal.Zero);
                        artikelPosition.BruttoPreis = artikelPosition.NettoPreis * ((decimal) flt + position.Ustprozent);
                    }

                    artikelPosition.Preis = position.Preis;

                    // The printed unit price follows the application-wide price basis, not the
                    // position's own IstPreisBrutto.
                    if (AppSettings.PreiseSindBrutto) {
                        artikelPosition.Einzelpreis = artikelPosition.BruttoPreis;
                    } else {
                        artikelPosition.Einzelpreis = artikelPosition.NettoPreis;
                    }


                    artikelPosition.RabattBetrag = position.Rabatt;
                    artikelPosition.RabattProzent = position.Rabattprozent;
                    artikelPosition.MwStBetrag = position.UstGesamt;
                    artikelPosition.MwStProzent = position.Ustprozent;
                    artikelPosition.GesamtNettoBetrag = position.NettoGesamt;
                    artikelPosition.GesamtBruttoBetrag = position.BruttoGesamt;
                    // Both discount totals start as the position's RabattGesamt, with the gross
                    // one derived at the position's rate; the mode then chooses which one is
                    // printed as GesamtRabattBetrag.
                    artikelPosition.GesamtRabattBetrag = position.RabattGesamt ?? 0.0M;
                    artikelPosition.GesamtRabattBetragNetto = position.RabattGesamt ?? 0.0M;

                    artikelPosition.GesamtRabattBetragBrutto = ((position.RabattGesamt ?? decimal.Zero) * ((decimal) flt + position.Ustprozent)).RoundTo2Decimal();


                    if (AppSettings.PreiseSindBrutto) {
                        artikelPosition.GesamtRabattBetrag = artikelPosition.GesamtRabattBetragBrutto;
                        artikelPosition.GesamtBetrag = artikelPosition.GesamtBruttoBetrag;
                    } else {
                        artikelPosition.GesamtRabattBetrag = artikelPosition.GesamtRabattBetragNetto;
                        artikelPosition.GesamtBetrag = artikelPosition.GesamtNettoBetrag;
                    }

                    // Left unset for alternative positions, so a total of this column leaves them
                    // out.
                    if (artikelPosition.IstAlternativ != true) {
                        artikelPosition.GesamtBetragAlternativ = artikelPosition.GesamtBetrag;
                    }

                    artikelPosition.GesamtMwStBetrag = position.UstGesamt;
                    artikelPosition.GesamtBruttoBetrag = position.BruttoGesamt;

                    artikelPosition.Feld1 = position.Feld1.WhitespaceToNullString();
                    artikelPosition.Feld2 = position.Feld2.WhitespaceToNullString();
                    artikelPosition.Feld3 = position.Feld3.WhitespaceToNullString();
                    artikelPosition.Feld4 = position.Feld4.WhitespaceToNullString();
                    artikelPosition.Feld5 = position.Feld5.WhitespaceToNullString();
                    artikelPosition.Feld6 = position.Feld6.WhitespaceToNullString();
                    artikelPosition.Feld7 = position.Feld7.WhitespaceToNullString();
                    artikelPosition.Feld8 = position.Feld8.WhitespaceToNullString();
                    artikelPosition.Zahl1 = position.Zahl1;
                    artikelPosition.Zahl2 = position.Zahl2;
                    artikelPosition.Zahl3 = position.Zahl3;
                    artikelPosition.Zahl4 = position.Zahl4;
                    artikelPosition.Zahl5 = position.Zahl5;
                    artikelPosition.Datum1 = position.Datum1;
                    artikelPosition.Datum2 = position.Datum2;
                    artikelPosition.Datum3 = position.Datum3;

                    // A printed running number starting at 1, separate from the hierarchical
                    // PositionIndex.
                    artikelPosition.Index = ret.ArtikelPositionen.Count + 1;

                    var produkt = AppData.ProduktList.Get(position.ProduktID);

                    // Product data is only added when the product is found in the cache.
                    if (produkt != null) {
                        artikelPosition.Bild = produkt.Bild.BitmapFromBuffer();
                        artikelPosition.Artikelnummer = produkt.Artikelnummer;
                        artikelPosition.Nummer = produkt.Nummer;
                        artikelPosition.Barcode = produkt.Barcode;
                        artikelPosition.Einkaufspreis = produkt.Einkaufspreis;
                        artikelPosition.PreisFirma = produkt.Minimalpreis;
                        artikelPosition.PreisPrivate = produkt.Maximalpreis;
                    }

                    // A position without Preis prints no amounts and no rate; with a null rate
                    // AddPos below then skips it.
                    if (artikelPosition.Preis == null) {
                        artikelPosition.GesamtBetrag = null;
                        artikelPosition.GesamtBruttoBetrag = null;
                        artikelPosition.GesamtRabattBetrag = null;
                        artikelPosition.GesamtRabattBetragBrutto = null;
                        artikelPosition.GesamtRabattBetragNetto = null;
                        artikelPosition.GesamtMwStBetrag = null;
                        artikelPosition.GesamtNettoBetrag = null;
                        artikelPosition.MwStProzent = null;
                    }
                    ret.ArtikelPositionen.Add(artikelPosition);

                    if (artikelPosition.IstAlternativ != true) {
                        AddPos(mMwstDictionary, artikelPosition.MwStProzent, artikelPosition.GesamtMwStBetrag, artikelPosition.GesamtNettoBetrag);
                    }
                }
                #endregion
                #region Summenblöcke


                // The article sums come from Calc, so a document that has not been calculated
                // prints zeros or nulls here.
                ret.Summen.ArtikelNettoBetrag = ArtikelNetto;
                ret.Summen.ArtikelRabattBetrag = ArtikelRabattBetrag;
                ret.Summen.ArtikelRabattBetragNetto = ArtikelRabattBetragNetto;
                ret.Summen.ArtikelRabattBetragBrutto = ArtikelRabattBetragBrutto;
                ret.Summen.ArtikelMwStBetrag = ArtikelUst;
                ret.Summen.ArtikelBruttoBetrag = ArtikelBrutto;
                // The article discount as a share of the sum before discount, e.g. discount 10 on
                // net 90 gives 10 / 100 = 0.1.
                ret.Summen.ArtikelRabattProzent = Helpers.Divide(ret.Summen.ArtikelRabattBetragNetto, ret.Summen.ArtikelNettoBetrag + ret.Summen.ArtikelRabattBetragNetto, decimal.Zero);

                ret.Summen.GesamtNettoBetrag = GesamtPreisNetto;
                ret.Summen.GesamtRabattBetrag = GesamtRabattBetrag;
                ret.Summen.GesamtRabattBetragNetto = decimal.Zero;
                ret.Summen.GesamtRabattBetragBrutto = decimal.Zero;
                ret.Summen.GesamtRabattProzent = decimal.Zero;

                ret.Summen.GesamtMwStSumme = GesamtUst;
                ret.Summen.GesamtMwStBetrag = ret.Summen.GesamtMwStSumme;
                ret.Summen.GesamtBruttoBetrag = GesamtPreisBrutto;
                // The flags let templates hide the discount and VAT blocks when their amounts are
                // zero.
                ret.Dokument.HatRabatt = ret.Summen.ArtikelRabattBetrag.GetValueOrDefault(decimal.Zero) != decimal.Zero;
                ret.Dokument.HatUSt = ret.Summen.GesamtMwStSumme != decimal.Zero;

                // For the Rechnung types the exemption text is set when VAT is charged but
                // KeineUSt is true, taken from the customer's Feld7 or the setting, and always
                // from the setting when VAT is not charged; every other type has none.
                switch ((DokumentTyp) Typ) {
                    case DokumentTyp.Rechnung:
                    case DokumentTyp.Rechnung2:
                    case DokumentTyp.Rechnung3:
                    case DokumentTyp.Rechnung4:
                        if (AppSettings.VerrechneUst) {
                            if (KeineUSt == true) {
                                if (kunde != null) {
                                    ret.Dokument.Umsatzsteuerbefreiung = kunde.Feld7;
                                } else {
                                    ret.Dokument.Umsatzsteuerbefreiung = AppSettings.UStBefreiungText;
                                }
                            }
                        } else {
                            ret.Dokument.Umsatzsteuerbefreiung = AppSettings.UStBefreiungText;
                        }

                        break;
                    default:
                        ret.Dokument.Umsatzsteuerbefreiung = null;
                        break;
                }

                ret.Dokument.HatUidUndUSt = ret.Dokument.HatUid && ret.Dokument.HatUSt;


                // The signs are flipped, so a discount stored as a negative adjustment prints as a
                // positive amount.
                ret.Summen.GesamtRabattBetragBrutto = -RabattBrutto;
                ret.Summen.GesamtRabattBetragNetto = -RabattNetto;

                // The slot amounts are printed in the mode's basis, and the overall discount share
                // is computed against the total before the discount in the same basis.
                if (AppSettings.PreiseSindBrutto) {
                    ret.Summen.ZuAbschlagBetrag1 = RabattProzentBetragBrutto;
                    ret.Summen.ZuAbschlagBetrag2 = RabattFixBetragBrutto;
                    ret.Summen.ZuAbschlagBetrag3 = RabattProzentBetrag2Brutto;
                    ret.Summen.ZuAbschlagBetrag4 = RabattFixBetrag2Brutto;
                    ret.Summen.GesamtRabattProzent = Helpers.Divide(ret.Summen.GesamtRabattBetragBrutto, ret.Summen.GesamtBruttoBetrag + ret.Summen.GesamtRabattBetragBrutto, decimal.Zero);
                } else {
                    ret.Summen.ZuAbschlagBetrag1 = RabattProzentBetragNetto;
                    ret.Summen.ZuAbschlagBetrag2 = RabattFixBetragNetto;
                    ret.Summen.ZuAbschlagBetrag3 = RabattProzentBetrag2Netto;
                    ret.Summen.ZuAbschlagBetrag4 = RabattFixBetrag2Netto;
                    ret.Summen.GesamtRabattProzent = Helpers.Divide(ret.Summen.GesamtRabattBetragNetto, ret.Summen.GesamtNettoBetrag + ret.Summen.GesamtRabattBetragNetto, decimal.Zero);
                }

                // Only slots 1 and 3 are percentages, so they are the two printed as
                // ZuAbschlagProzent.
                ret.Summen.ZuAbschlagProzent1 = ZuAbSchlagBetrag1;
                ret.Summen.ZuAbschlagProzent2 = ZuAbSchlagBetrag3;

                ret.Summen.ZuAbschlagText1 = ZuAbSchlagText1;
                ret.Summen.ZuAbschlagText2 = ZuAbSchlagText2;
                ret.Summen.ZuAbschlagText3 = ZuAbSchlagText3;
                ret.Summen.ZuAbschlagText4 = ZuAbSchlagText4;

                ret.Summen.ZuAbschlagUStBetrag1 = RabattProzentBetragUst;
                ret.Summen.ZuAbschlagUStBetrag2 = RabattFixBetragUst;
                ret.Summen.ZuAbschlagUStBetrag3 = RabattProzentBetrag2Ust;
                ret.Summen.ZuAbschlagUStBetrag4 = RabattFixBetrag2Ust;

                // Any slot set, even to zero, shows the adjustment block.
                ret.Dokument.HatZuOderAbschlag = ret.Summen.ZuAbschlagBetrag1 != null || ret.Summen.ZuAbschlagBetrag2 != null || ret.Summen.ZuAbschlagBetrag3 != null || ret.Summen.ZuAbschlagBetrag4 != null;

                if (ret.Dokument.HatZuOderAbschlag) {
                    ret.Summen.ZuAbschlagSummeText = "Summe:";

                    // The "Summe:" line shows the article sum before the slots in the mode's
                    // basis.
                    if (AppSettings.PreiseSindBrutto) {
                        ret.Summen.ZuAbschlagSummeBetrag = ret.Summen.ArtikelBruttoBetrag.GetValueOrDefault(decimal.Zero);
                    }
                    else {
                        ret.Summen.ZuAbschlagSummeBetrag = ret.Summen.ArtikelNettoBetrag.GetValueOrDefault(decimal.Zero);
                    }


                    // Percentage labels use "{1:p2} {0}:", so -0.1 prints as minus ten percent
                    // with two decimals in the current culture, followed by the slot text or, when
                    // blank, the Zuschlag text for positive values and the Rabatt text otherwise.
                    if (ZuAbSchlagBetrag1 != null) {
                        if (!String.IsNullOrWhiteSpace(ZuAbSchlagText1)) {
                            ret.Summen.ZuAbschlagText1 = string.Format("{1:p2} {0}:", ZuAbSchlagText1, ZuAbSchlagBetrag1);
                        }
                        else {
                            if (ZuAbSchlagBetrag1 > decimal.Zero) {
                                ret.Summen.ZuAbschlagText1 = string.Format("{1:p2} {0}:", Forms.Localization.RabattWindowRes.Zuschlag, ZuAbSchlagBetrag1);
                            }
                            else {
                                ret.Summen.ZuAbschlagText1 = string.Format("{1:p2} {0}:", Forms.Localization.RabattWindowRes.Rabatt, ZuAbSchlagBetrag1);
                            }
                        }
                    }
                    else {
                        ret.Summen.ZuAbschlagText1 = null;
                    }

                    // Fixed-amount labels are the slot text with a colon or, when blank, the
                    // Zuschlag or Abschlag text by sign, without a percentage.
                    if (ZuAbSchlagBetrag2 != null) {
                        if (!String.IsNullOrWhiteSpace(ZuAbSchlagText2)) {
                            ret.Summen.ZuAbschlagText2 = ZuAbSchlagText2 + ":";
                        }
                        else {
                            if (ZuAbSchlagBetrag2 > decimal.Zero) {
                                ret.Summen.ZuAbschlagText2 = Forms.Localization.RabattWindowRes.Zuschlag + ":";
                            }
                            else {
                                ret.Summen.ZuAbschlagText2 = Forms.Localization.RabattWindowRes.Abschlag + ":";
                            }
                        }
                    }
                    else {
                        ret.Summen.ZuAbschlagText2 = null;
                    }

                    if (ZuAbSchlagBetrag3 != null) {

                        if (!String.IsNullOrWhiteSpace(ZuAbSchlagText3)) {
                            ret.Summen.ZuAbschlagText3 = string.Format("{1:p2} {0}:", ZuAbSchlagText3, ZuAbSchlagBetrag3);
                        }
                        else {
                            if (ZuAbSchlagBetrag3 > decimal.Zero) {
                                ret.Summen.ZuAbschlagText3 = string.Format("{1:p2} {0}:", Forms.Localization.RabattWindowRes.Zuschlag, ZuAbSchlagBetrag3);
                            }
                            else {
                                ret.Summen.ZuAbschlagText3 = string.Format("{1:p2} {0}:", Forms.Localization.RabattWindowRes.Rabatt, ZuAbSchlagBetrag3);
                            }
                        }
                    }
                    else {
                        ret.Summen.ZuAbschlagText3 = null;
                    }

                    if (ZuAbSchlagBetrag4 != null) {
                       
                        if (!String.IsNullOrWhiteSpace(ZuAbSchlagText4)) {
                            ret.Summen.ZuAbschlagText4 = ZuAbSchlagText4 + ":";
                        }
                        else {
                            if (ZuAbSchlagBetrag4 > decimal.Zero) {
                                ret.Summen.ZuAbschlagText4 = Forms.Localization.RabattWindowRes.Zuschlag + ":";
                            }
                            else {
                                ret.Summen.ZuAbschlagText4 = Forms.Localization.RabattWindowRes.Abschlag + ":";
                            }
                        }
                    }
                    else {
                        ret.Summen.ZuAbschlagText4 = null;
                    }
                }

                #region Ust Liste
                // UStItemList is set by CalcUStItemList; it is read directly here, so that method
                // has to have run first.
                var uStList = UStItemList;
                ret.UStListe = UStItemList;

                // The three configured rates are looked up in the per-rate sums of the printed
                // positions; a rate used by no position leaves its block empty.
                ret.Summen.USt1Prozent = AppSettings.Ust1;
                ret.Summen.USt2Prozent = AppSettings.Ust2;
                ret.Summen.USt3Prozent = AppSettings.Ust3;

                if (ret.Summen.USt1Prozent != null) {
                    if (mMwstDictionary.ContainsKey(ret.Summen.USt1Prozent)) {
                        ret.Summen.USt1Summe = mMwstDictionary[ret.Summen.USt1Prozent].Summe;
                        ret.Summen.USt1Betrag = mMwstDictionary[ret.Summen.USt1Prozent].Betrag;
                    }
                }

                if (ret.Summen.USt2Prozent != null) {
                    if (mMwstDictionary.ContainsKey(ret.Summen.USt2Prozent)) {
                        ret.Summen.USt2Summe = mMwstDictionary[ret.Summen.USt2Prozent].Summe;
                        ret.Summen.USt2Betrag = mMwstDictionary[ret.Summen.USt2Prozent].Betrag;
                    }
                }

                if ((ret.Summen != null) && (ret.Summen.USt3Prozent != null)) {
                    if (mMwstDictionary.ContainsKey(ret.Summen.USt3Prozent)) {
                        ret.Summen.USt3Summe = mMwstDictionary[ret.Summen.USt3Prozent].Summe;
                        ret.Summen.USt3Betrag = mMwstDictionary[ret.Summen.USt3Prozent].Betrag;
                    }
                }


                // The VAT rows, ordered by ascending rate, fill at most three blocks; with one
                // rate only its percentage is printed, since the totals already carry its amounts,
                // and rates after the third are not printed separately.
                if (uStList.Count == 1) {
                    ret.Summen.GesamtMwStProzent = uStList[0].Prozent;
                }
                else if (uStList.Count == 2) {
                    ret.Summen.GesamtMwSt1Betrag = uStList[0].Betrag;
                    ret.Summen.GesamtMwSt1Summe = uStList[0].Netto;
                    ret.Summen.GesamtMwSt1Prozent = uStList[0].Prozent;

                    ret.Summen.GesamtMwSt2Betrag = uStList[1].Betrag;
                    ret.Summen.GesamtMwSt2Summe = uStList[1].Netto;
                    ret.Summen.GesamtMwSt2Prozent = uStList[1].Prozent;
                }
                else if (uStList.Count > 2) {
                    ret.Summen.GesamtMwSt1Betrag = uStList[0].Betrag;
                    ret.Summen.GesamtMwSt1Summe = uStList[0].Netto;
                    ret.Summen.GesamtMwSt1Prozent = uStList[0].Prozent;

                    ret.Summen.GesamtMwSt2Betrag = uStList[1].Betrag;
                    ret.Summen.GesamtMwSt2Summe = uStList[1].Netto;
                    ret.Summen.GesamtMwSt2Prozent = uStList[1].Prozent;

                    ret.Summen.GesamtMwSt3Betrag = uStList[2].Betrag;
                    ret.Summen.GesamtMwSt3Summe = uStList[2].Netto;
                    ret.Summen.GesamtMwSt3Prozent = uStList[2].Prozent;
                }
                #endregion
                #endregion

                #region Zahlungen

                // OffenBetrag is zero for a Bezahlt document, while OffeneSumme always subtracts
                // the payments from the gross total.
                ret.Summen.OffenBetrag = OffenerBetrag.GetValueOrDefault(decimal.Zero);
                ret.Summen.OffeneSumme = OffeneSumme.GetValueOrDefault(decimal.Zero);

                if (pGenerateZahlungen) {
                    ret.Zahlungen = GetZahlungen().ToList();
                    ret.Dokument.HatZahlungen = ret.Zahlungen.Count > 0;
                } else {
                    ret.Dokument.HatZahlungen = false;
                }

                // Rounding is applied only to the printed gross total and open amount; the
                // document's fields stay unchanged.
                if (AppSettings.RappenRundung) {
                    ret.Summen.GesamtBruttoBetrag = Helpers.RappenRundung(ret.Summen.GesamtBruttoBetrag.GetValueOrDefault(decimal.Zero));
                    ret.Summen.OffenBetrag = Helpers.RappenRundung(ret.Summen.OffenBetrag.GetValueOrDefault(decimal.Zero));
                }

                #endregion

                #region Mahnung und Zahlungserinnerung

                if (Typ == (int)DokumentTyp.Zahlungserinnerung ||
                    Typ == (int)DokumentTyp.ErsteMahnung ||
                    Typ == (int)DokumentTyp.LetzteMahnung) {

                    // Reminders carry the company's bank data, the totals and the referenced
                    // invoice, and their texts are built from this Mahnung data.
                    ret.Mahnung.Iban = AppSettings.MandantIban;
                    ret.Mahnung.Bic = AppSettings.MandantBic;
                    ret.Mahnung.GesamtSumme = ret.Summen.GesamtBruttoBetrag;
                    ret.Mahnung.OffeneSumme = OffenerBetrag ?? ret.Summen.GesamtBruttoBetrag;
                    ret.Mahnung.Rechnung = ret.Dokument.Referenz;

                    // Period, fee and interest come from the settings for the reminder level;
                    // LetzteMahnung only sets the period.
                    switch (Typ) {
                        case (int)DokumentTyp.Zahlungserinnerung:
                            ret.Mahnung.ZahlungszielTage = AppSettings.MahnungZahlungserinnerungFrist;
                            ret.Mahnung.Mahnkosten = AppSettings.MahnungZahlungserinnerungGebühr;
                            ret.Mahnung.MahnzinsenProzent = AppSettings.MahnungZahlungserinnerungZinsen;
                          break;
                        case (int)DokumentTyp.ErsteMahnung:
                            ret.Mahnung.ZahlungszielTage = AppSettings.MahnungErsteMahnungFrist;
                            ret.Mahnung.Mahnkosten = AppSettings.MahnungErsteMahnungGebühr;
                            ret.Mahnung.MahnzinsenProzent = AppSettings.MahnungZahlungserinnerungZinsen;
                            break;
                        case (int)DokumentTyp.LetzteMahnung:
                            ret.Mahnung.ZahlungszielTage = AppSettings.MahnungLetzteMahnungFrist;
                            break;
                    }

                    ret.Mahnung.Zahlungsziel = ret.Dokument.Faellig;

                    // The reference date is the performance date when set, otherwise the document
                    // date.
                    ret.Mahnung.Stichtag = Leistungsdatum ?? Datum;

                    ret.Mahnung.Datum = Datum;

                    // Each text is passed through RtfHelpers.ReplaceRtf with the Mahnung data, so
                    // reminder templates get the amounts and dates filled in above.
                    ret.Kopftext = RtfHelpers.ReplaceRtf(Kopftext, ret.Mahnung);
                    ret.Haupttext = RtfHelpers.ReplaceRtf(Haupttext, ret.Mahnung);
                    ret.Extratext = RtfHelpers.ReplaceRtf(Extratext, ret.Mahnung);
                    ret.Schlusstext = RtfHelpers.ReplaceRtf(Schlusstext, ret.Mahnung);
                } else {
                    // Letters get their texts built from document, customer and company data;
                    // cash-register receipts take header and footer from the settings and leave
                    // the main and extra text unset; all other types print their texts as stored.
                    switch (Typ) {
                        case (int)DokumentTyp.Brief:
                            ret.Kopftext = RtfHelpers.ReplaceRtf(Kopftext, ret.Dokument, ret.Kunde, ret.Mandant);
                            ret.Haupttext = RtfHelpers.ReplaceRtf(Haupttext, ret.Dokument, ret.Kunde, ret.Mandant);
                            ret.Extratext = RtfHelpers.ReplaceRtf(Extratext, ret.Dokument, ret.Kunde, ret.Mandant);
                            ret.Schlusstext = RtfHelpers.ReplaceRtf(Schlusstext, ret.Dokument, ret.Kunde, ret.Mandant);
                            break;
                        case (int)DokumentTyp.Registrierkasse:
                            ret.Kopftext = AppSettings.RegistrierkasseKopftext;
                            ret.Schlusstext = AppSettings.RegistrierkasseFusstext;
                            break;
                        default:
                            ret.Kopftext = Kopftext;
                            ret.Haupttext = Haupttext;
                            ret.Extratext = Extratext;
                            ret.Schlusstext = Schlusstext;
                            break;
                    }

                }
                #endregion
                }

                #region mandant

                // Company data comes from the settings and is the same for every document.
                ret.Mandant.Name = AppSettings.MandantName;
                ret.Mandant.Uid = AppSettings.MandantUid;
                ret.Mandant.Anschrift = AppSettings.MandantAnschrift;
                ret.Mandant.Postfach = AppSettings.MandantPostfach;
                ret.Mandant.Ort = AppSettings.MandantOrt;
                ret.Mandant.Plz = AppSettings.MandantPlz;
                ret.Mandant.Land = AppSettings.MandantLand;
                ret.Mandant.Telefon = AppSettings.MandantTelefon;
                ret.Mandant.Email = AppSettings.MandantEmail;
                ret.Mandant.Kontakt = AppSettings.MandantKontakt;
                ret.Mandant.Kontoinhaber = AppSettings.MandantKontoInhaber;
                ret.Mandant.Iban = AppSettings.MandantIban;
                ret.Mandant.Bic = AppSettings.MandantBic;
                ret.Mandant.Lieferantennummer = AppSettings.MandantLieferantennummer;
                ret.Mandant.Steuernummer = AppSettings.MandantSteuernummer;
                ret.Mandant.Kuerzel = AppSettings.MandantKuerzel;
                #endregion
            }
            catch (Exception e) {
                // The exception is logged and shown to the user, and the method does not rethrow,
                // so callers get whatever was filled up to that point.
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
            return ret;
        }

        /// <summary>
        /// Betrag is the booking's net amount. Payments of a credit note show the counter account
        /// instead, and the removal of the account number does not apply to it.
        /// </summary>
        public static List<ViewItems.ZahlungViewItem> GetZahlungViewItems(Buchung[] pBuchung, bool pRemoveKontoNummer) {
            // Nummer falls back on 0 when the booking has none; the result has one item per
            // booking, in input order.
            var mZahlungen = new List<ViewItems.ZahlungViewItem>(pBuchung.Length);

            // shallow copy
            for (var vI = 0; vI < pBuchung.Length; vI++) {
                var vBuchung = pBuchung[vI];
                var vKonto = vBuchung.Konto.ToNullString();

                if (pRemoveKontoNummer) {
                    // The account text shown keeps only what Helpers.GetKontoWithoutNummer returns
                    // for it.
                    vKonto = Helpers.GetKontoWithoutNummer(vKonto);
                }

                var viewItem = new ViewItems.ZahlungViewItem() {Nummer = vBuchung.Nummer.GetValueOrDefault(0), Datum = vBuchung.Datum, Betrag = vBuchung.Netto, Konto = vKonto, Text = vBuchung.Text, BuchungId = vBuchung.ID};
                if (vBuchung.Typ == (int) BuchungTyp.ZahlungGutschrift) {
                    viewItem.Konto = vBuchung.GKonto;
                    viewItem.Text = vBuchung.Text;
                }

                mZahlungen.Add(viewItem);
            }

            return mZahlungen;
        }

        /// <summary>
        /// Payments are the payment, cash-discount and credit-note payment bookings (what
        /// ZahlungWindow books; its fees are not) linked to this document and not removed, ordered
        /// by Nummer.
        /// </summary>
        public IList<Buchung> GetZahlungen() {
            // Reads the global AppData.BuchungList rather than the Buchung navigation collection,
            // so only bookings already in the cache count; Bareinnahme bookings are counted as
            // payments as well, and the deleted check uses DokumentStatus.Deleted.
            return AppData.BuchungList.Where(pBuchung => pBuchung.Typ != null &&
                                                          pBuchung.Status != (int)DokumentStatus.Deleted &&
                                                          pBuchung.Dokument_ID == ID &&
                                                          (pBuchung.Typ == (int) BuchungTyp.Zahlung ||
                                                           pBuchung.Typ == (int) BuchungTyp.Skonto ||
                                                           pBuchung.Typ == (int) BuchungTyp.ZahlungGutschrift ||
                                                           pBuchung.Typ == (int) BuchungTyp.Bareinnahme)).OrderBy(pX => pX.Nummer)
                                       .ToList();
        }

        /// <summary>
        /// All bookings of this document with any type, leaving out deleted ones and those without
        /// a type, ordered by Nummer.
        /// </summary>
        public IList<Buchung> GetBuchungen() {
            return AppData.BuchungList.Where(pBuchung => pBuchung.Typ != null &&
                                                          pBuchung.Status != (int)DokumentStatus.Deleted &&
                                                          pBuchung.Dokument_ID == ID).OrderBy(pX => pX.Nummer)
                                       .ToList();
        }

        /// <summary>
        /// A part is only added when the part before it is present, e.g. (2, 0, 5) gives "2", (1,
        /// 2, 0) gives "1.2" and (1, 2, 3) gives "1.2.3".
        /// </summary>
        static string MakeItemString(int pCategoryIndex, int pSubCategoryIndex, int pArticleIndex) {
            string category = pCategoryIndex.ToString();
            var subcategory = string.Empty;
            var article = string.Empty;

            if (pSubCategoryIndex > 0) {
                subcategory = "." + pSubCategoryIndex;

                if (pArticleIndex > 0) {
                    article = "." + pArticleIndex;
                }
            }

            return category + subcategory + article;
        }

        /// <summary>
        /// Accumulates VAT and net per rate into the shared dictionary and ignores entries without
        /// a rate; null amounts count as zero. E.g. two positions at 0.2 with VAT 2 and 3 and net
        /// 10 and 15 end as Betrag 5 and Summe 25.
        /// </summary>
        internal static void AddPos(Dictionary<decimal?, MwStCounter> pMwstDictionary, decimal? pMwStProzent, decimal? pGesamtMwStBetrag, decimal? pGesamtNettoBetrag) {
            if (pMwStProzent == null) {
                return;
            }

            if (pMwstDictionary.ContainsKey(pMwStProzent)) {
                pMwstDictionary[pMwStProzent].Betrag += pGesamtMwStBetrag.GetValueOrDefault(decimal.Zero);
                pMwstDictionary[pMwStProzent].Summe += pGesamtNettoBetrag.GetValueOrDefault(decimal.Zero);
            }
            else {
                pMwstDictionary.Add(pMwStProzent,
                                    new MwStCounter {
                                        Betrag = pGesamtMwStBetrag.GetValueOrDefault(decimal.Zero),
                                        Summe = pGesamtNettoBetrag.GetValueOrDefault(decimal.Zero)
                                    });
            }
        }

 

        /// <summary>
        /// Sums the gross value of each linked payment as Netto times one plus its Ust rate, e.g.
        /// net 100 at 0.2 counts as 120, and stores that sum in Offen. When nothing is left to pay,
        /// at least one payment exists and no payment date is set, it takes the date of the last
        /// payment by Nummer, sets Bezahlt through SetStatus, which adds a history line and keeps a
        /// lock, and clears Mahnstatus.
        /// </summary>
        public void CalcZahlungen() {
            decimal mBetrag = 0;

            var mZahlungen = GetZahlungen();

            foreach (var buchung in mZahlungen) {
                // A payment without Netto contributes nothing, and a missing Ust rate counts as 0.
                mBetrag += (buchung.Netto * (decimal.One + (buchung.Ust ?? decimal.Zero))) ?? decimal.Zero;
            }

            if (AppSettings.RappenRundung) {
                Offen = Helpers.RappenRundung(mBetrag);
            } else {
                Offen = mBetrag;
            }

            // E.g. a total of 120 with payments of 50 and 70 leaves 0 and marks the document paid;
            // a Bezahlt document reports 0 here whatever was paid.
            if (OffenerBetrag <= decimal.Zero) {
                if (Zahldatum == null && mZahlungen.Count > 0) {
                    Zahldatum = mZahlungen[mZahlungen.Count - 1].Datum;
                    SetStatus(DokumentStatus.Bezahlt);
                    Mahnstatus = null;
                }
            }

            // With no payments and a status other than Bezahlt, Offen goes back to null instead of
            // 0.
            if (OffenerBetrag == GesamtPreisBrutto && mZahlungen.Count == 0) {
                if (Status != (int)DokumentStatus.Bezahlt) {
                    Offen = null;
                }
            }
        }

        /// <summary>
        /// Finds the last occurrence of the marker and parses the 19 characters that start 22
        /// characters before it, which fits the layout timestamp, " - ", marker with a 19-character
        /// timestamp. Parsing tries Constants.DefCul, then the current culture, and gives null if
        /// both fail. A marker within the first 22 characters makes Substring throw, which the
        /// property getters below catch.
        /// </summary>
        DateTime? GetDatumFromHistorie(string pHistorieConstant) {
            if (Historie != null) {
                if (Historie.Contains(pHistorieConstant)) {
                    int index = Historie.LastIndexOf(pHistorieConstant);

                    if (Historie.Length > (index - 22)) {
                        string dateStr = Historie.Substring(index - 22, 19);

                        try {
                            return Convert.ToDateTime(dateStr, Constants.DefCul);
                        }
                        catch (Exception) {
                            try {
                                return Convert.ToDateTime(dateStr);
                            }
                            catch (Exception) {
                                return null;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds per-rate VAT and net for the print from the positions, adjusted by the same four
        /// slots as in Calc. Like Calc, pIsAttchedToDb reads the EF navigation collection and false
        /// the cached positions. With gross prices VAT is taken out of the gross sum, so 120 at 0.2
        /// gives 120 - 100 = 20 and net 100.
        /// </summary>
        public void CalcUStItemList(bool pIsAttchedToDb = false) {
            var uStItems = new List<UStItem>();

            // RenewPreise runs inside the grouping key, so each position is recalculated before
            // its rate is read; the attached path leaves out Removed positions, and the cached
            // PositionList has already done so.
            var mGruppiertePositionen = from pX in (pIsAttchedToDb ? Position.Where(x => x.Status != (int)PositionStatus.Removed).ToList() : PositionList)
                                        group pX by pX.RenewPreise().Ustprozent
                                            into pG
                                            select pG;

            foreach (var position in mGruppiertePositionen) {
                var UStItem = new UStItem();

                // A group with a null rate keeps the default Prozent of a new UStItem.
                if (position.Key != null) {
                    UStItem.Prozent = (decimal)position.Key;
                }

                // In this first pass positions marked IstAlternativ are not filtered out, unlike
                // the sums in Calc.
                if (AppSettings.PreiseSindBrutto) {
                    var mBetrag = position.Sum(pX => pX.BruttoGesamt) ?? decimal.Zero;
                    UStItem.Betrag = (mBetrag - (mBetrag / (decimal.One + UStItem.Prozent)));
                    UStItem.Netto = mBetrag - UStItem.Betrag;
                }
                else {
                    UStItem.Netto = position.Sum(pX => pX.NettoGesamt) ?? decimal.Zero;
                    UStItem.Betrag = UStItem.Netto * UStItem.Prozent;
                }

                uStItems.Add(UStItem);
            }

            // Slot 1 is applied per rate. In gross mode the gross is scaled and rounded, the VAT
            // scaled by a rounded step, and net is the rest; in net mode both are scaled, e.g. net
            // 100 and VAT 20 at -0.1 become 90 and 18.
            if (ZuAbSchlagBetrag1 != null) {
                foreach (var uStItem in uStItems) {
                    if (AppSettings.PreiseSindBrutto) {
                        var mBrutto = Math.Round(uStItem.Brutto + (uStItem.Brutto * ZuAbSchlagBetrag1.GetValueOrDefault(decimal.Zero)), 2);
                        uStItem.Betrag = uStItem.Betrag + (Math.Round(uStItem.Betrag * ZuAbSchlagBetrag1.GetValueOrDefault(decimal.Zero), 2));
                        uStItem.Netto = Math.Round(mBrutto - uStItem.Betrag, 2);
                    }
                    else {
                        uStItem.Betrag = uStItem.Betrag + (Math.Round(uStItem.Betrag * ZuAbSchlagBetrag1.GetValueOrDefault(decimal.Zero), 2));
                        uStItem.Netto = uStItem.Netto + (Math.Round(uStItem.Netto * ZuAbSchlagBetrag1.GetValueOrDefault(decimal.Zero), 2));
                    }
                }
            }

            // The fixed amount is spread over the rates in proportion to their gross, e.g. rows of
            // 90/18 and 50/5 total 163, so -16.3 gives the ratio -0.1 and the rows become 81/16.2
            // and 45/4.5.
            if (ZuAbSchlagBetrag2 != null) {
                var mBetrag = uStItems.Sum(pY => pY.Netto + pY.Betrag);
                var mProzent = Helpers.Divide(ZuAbSchlagBetrag2, mBetrag, decimal.Zero) ?? decimal.Zero;

                foreach (var uStItem in uStItems) {
                    uStItem.Betrag = uStItem.Betrag + uStItem.Betrag * mProzent;
                    uStItem.Netto = uStItem.Netto + uStItem.Netto * mProzent;
                }
            }

            // Slot 3 works like slot 1 but on the values already changed by slots 1 and 2, so the
            // percentages compound.
            if (ZuAbSchlagBetrag3 != null) {
                foreach (var uStItem in uStItems) {
                    if (AppSettings.PreiseSindBrutto) {
                        var mBrutto = Math.Round(uStItem.Brutto + (uStItem.Brutto * ZuAbSchlagBetrag3.GetValueOrDefault(decimal.Zero)), 2);
                        uStItem.Betrag = uStItem.Betrag + (Math.Round(uStItem.Betrag * ZuAbSchlagBetrag3.GetValueOrDefault(decimal.Zero), 2));
                        uStItem.Netto = Math.Round(mBrutto - uStItem.Betrag, 2);
                    }
                    else {
                        uStItem.Betrag = uStItem.Betrag + (Math.Round(uStItem.Betrag * ZuAbSchlagBetrag3.GetValueOrDefault(decimal.Zero), 2));
                        uStItem.Netto = uStItem.Netto + (Math.Round(uStItem.Netto * ZuAbSchlagBetrag3.GetValueOrDefault(decimal.Zero), 2));
                    }
                }
            }

            // Slot 4 is spread like slot 2, against the sum after the first three slots.
            if (ZuAbSchlagBetrag4 != null) {
                var mBetrag = uStItems.Sum(pY => pY.Netto + pY.Betrag);
                var mProzent = Helpers.Divide(ZuAbSchlagBetrag4, mBetrag, decimal.Zero) ?? decimal.Zero;

                foreach (var uStItem in uStItems) {
                    uStItem.Betrag = uStItem.Betrag + uStItem.Betrag * mProzent;
                    uStItem.Netto = uStItem.Netto + uStItem.Netto * mProzent;
                }
            }
            
            // Sorted by ascending rate; the report takes the first three entries in this order.
            UStItemList = uStItems.OrderBy(pX => pX.Prozent).ToList();

            // With a single rate the row takes Calc's rounded totals instead, so it matches the
            // printed totals exactly; Calc must therefore have run before.
            if (UStItemList.Count == 1) {
                UStItemList[0].Betrag = Ust.GetValueOrDefault(decimal.Zero);
                UStItemList[0].Netto = Netto.GetValueOrDefault(decimal.Zero);
            }

        }

        #endregion

        #region Not Mapped fields
        /// <summary>
        /// Null until CalcUStItemList runs; GenerateReportDokument reads it unchecked.
        /// </summary>
        public List<UStItem> UStItemList { get; set; }

        /// <summary>
        /// Sums over the positions, before any document-level slot, set by Calc.
        /// </summary>
        public decimal? ArtikelBrutto { get; set; }
        public decimal? ArtikelNetto { get; set; }
        public decimal? ArtikelUst { get; set; }

        /// <summary>
        /// Document adjustments minus the summed article discounts, set by Calc in both bases.
        /// </summary>
        public decimal? RabattBrutto { get; set; }
        public decimal? RabattNetto { get; set; }
        public decimal? RabattUst { get; set; }

        /// <summary>
        /// The four slots together, each in gross, net and VAT.
        /// </summary>
        public decimal? DokumentRabattBrutto { get; set; }
        public decimal? DokumentRabattNetto { get; set; }
        public decimal? DokumentRabattUst { get; set; }

        /// <summary>
        /// Sums of the positions' own discounts, alternative positions included.
        /// </summary>
        public decimal? ArtikelRabattBrutto { get; set; }
        public decimal? ArtikelRabattNetto { get; set; }
        public decimal? ArtikelRabattUst { get; set; }
        public decimal? ArtikelRabatt { get; set; }

        /// <summary>
        /// Slot 1 in gross, net and VAT.
        /// </summary>
        public decimal? RabattProzentBetragBrutto { get; set; }
        public decimal? RabattProzentBetragNetto { get; set; }
        public decimal? RabattProzentBetragUst { get; set; }

        /// <summary>
        /// Slot 3 in gross, net and VAT.
        /// </summary>
        public decimal? RabattProzentBetrag2Brutto { get; set; }
        public decimal? RabattProzentBetrag2Netto { get; set; }
        public decimal? RabattProzentBetrag2Ust { get; set; }

        /// <summary>
        /// Slot 2 in gross, net and VAT; the gross value is the slot amount itself.
        /// </summary>
        public decimal? RabattFixBetragBrutto { get; set; }
        public decimal? RabattFixBetragNetto { get; set; }
        public decimal? RabattFixBetragUst { get; set; }

        /// <summary>
        /// Slot 4 in gross, net and VAT; the gross value is the slot amount itself.
        /// </summary>
        public decimal? RabattFixBetrag2Brutto { get; set; }
        public decimal? RabattFixBetrag2Netto { get; set; }
        public decimal? RabattFixBetrag2Ust { get; set; }

        /// <summary>
        /// These three read the article discount values, the first two in net.
        /// </summary>
        public decimal? ArtikelRabattBetrag => ArtikelRabattNetto;

        public decimal? ArtikelRabattBetragNetto => ArtikelRabattNetto;

        public decimal? ArtikelRabattBetragBrutto => ArtikelRabattBrutto;

        public decimal? GesamtRabattBetrag { get; set; }

        /// <summary>
        /// Ratio of fixed slot 2 or 4 to its gross base, used only inside Calc to split off the VAT
        /// share; null when the slot is empty.
        /// </summary>
        private decimal? RabattProzent { get; set; }
        private decimal? RabattProzent2 { get; set; }

        /// <summary>
        /// Contribution margin as left by Calc: null when the positions sum to zero, otherwise
        /// adjusted by the net document slots.
        /// </summary>
        public decimal? Deckungsbeitrag { get; set; }

        public decimal? GesamtUst { get; set; }

        public int SortId { get; set; }

        /// <summary>
        /// Amount still to pay: zero when Bezahlt, otherwise gross total minus the payments in
        /// Offen, e.g. 120 - 50 = 70; overpayment gives a negative value.
        /// </summary>
        public decimal? OffenerBetrag {
            get {
                if (Status == (int)DokumentStatus.Bezahlt) {
                    decimal mOffen = 0;
                    return mOffen;
                }

                return GesamtPreisBrutto.GetValueOrDefault(decimal.Zero) - Offen.GetValueOrDefault(decimal.Zero);
            }
        }

        /// <summary>
        /// Same difference as OffenerBetrag but without the Bezahlt short-cut.
        /// </summary>
        public decimal? OffeneSumme => GesamtPreisBrutto.GetValueOrDefault(decimal.Zero) - Offen.GetValueOrDefault(decimal.Zero);

        public decimal? GesamtPreisBrutto {
            get {
                return Brutto.RoundTo2Decimal();
            }
        }

        public decimal? GesamtPreisNetto => Netto.RoundTo2Decimal();

        /// <summary>
        /// Days past the due date as last set by Calc; a run before the due date does not reset it.
        /// </summary>
        public int? ZahlungsverzugTage { get; set; }

        public decimal? Betrag => GesamtPreisBrutto.GetValueOrDefault(decimal.Zero);

        /// <summary>
        /// Fixed German texts per MahnStatus; null and values with no matching case give "Keine
        /// Mahnung".
        /// </summary>
        public string MahnstatusText {
            get {
                var mReturn = "Keine Mahnung";

                if (Mahnstatus != null) {
                    switch ((MahnStatus) Mahnstatus) {
                        case MahnStatus.ErsteMahnung:
                            mReturn = "Erste Mahnung";
                            break;
                        case MahnStatus.LetzteMahnung:
                            mReturn = "Letzte Mahnung";
                            break;

                        case MahnStatus.KeineMahnung:
                            mReturn = "Keine Mahnung";
                            break;

                        case MahnStatus.Storniert:
                            mReturn = "Storniert";
                            break;
                        case MahnStatus.Zahlungserinnerung:
                            mReturn = "Zahlungserinnerung";
                            break;
                    }
                }

                return mReturn;
            }
        }

        /// <summary>
        /// True for the four Gesperrt statuses only; SetStatus consults it to keep a lock.
        /// </summary>
        public bool IstGesperrt {
            get {
                if (Status == (int)DokumentStatus.GesperrtStorniert) return true;
                if (Status == (int)DokumentStatus.GesperrtBezahlt) return true;
                if (Status == (int)DokumentStatus.GesperrtFällig) return true;
                if (Status == (int)DokumentStatus.GesperrtOffen) return true;
                return false;
            }
        }

        /// <summary>
        /// Locked and unlocked forms of a status share one localized text; any other status gives
        /// an empty string.
        /// </summary>
        public string StatusText {
            get {
                var text = "";
                if (Status != null) {
                    switch ((DokumentStatus)Status) {
                        case DokumentStatus.GesperrtOffen:
                        case DokumentStatus.Offen:
                            text = UserControls.Localization.DokumentUserControlResource.Open;
                            break;
                        case DokumentStatus.GesperrtFällig:
                        case DokumentStatus.Fällig:
                            text = UserControls.Localization.DokumentUserControlResource.Due;
                            break;
                        case DokumentStatus.Bezahlt:
                        case DokumentStatus.GesperrtBezahlt:
                            text = UserControls.Localization.DokumentUserControlResource.Paid;
                            break;
                        case DokumentStatus.Storniert:
                        case DokumentStatus.GesperrtStorniert:
                            text = Resources.Localization.Resources.Storniert;
                            break;
                        default:
                            break;
                    }
                }
                return text;
            }
        }

        public DokumentTyp DokumentTyp {
            get {
                if (Typ != null) {
                    return (DokumentTyp)Typ;
                }
                return DokumentTyp.Alle;
            }
        }

        /// <summary>
        /// Reads the cache for this ID, leaves out Removed positions, orders by Index and renumbers
        /// Index to 1..n on the shared cached objects, e.g. 3, 7, 9 become 1, 2, 3. Each read
        /// builds a new list, and an ID not in the cache gives an empty one.
        /// </summary>
        public List<Position> PositionList {
            get {
                if (!AppData.PositionList.ContainsKey(ID)) {
                    return new List<Position>();
                }

                var tArr = AppData.PositionList[ID].Where(pX => pX.Status != (int)PositionStatus.Removed).OrderBy(pX => pX.Index).ToArray();

                for (var i = 0; i < tArr.Length; i++) {
                    tArr[i].Index = i + 1;
                }

                return tArr.ToList();
            }
        }

        /// <summary>
        /// Company name when set, otherwise "Nachname Vorname", each passed through CleanUp.
        /// </summary>
        public string KundenBezeichnung {
            get {
                if (string.IsNullOrWhiteSpace(Firma)) {
                    return $"{Nachname} {Vorname}".CleanUp();
                }

                return $"{Firma}".CleanUp();
            }
        }

        /// <summary>
        /// Looks the customer up in the cache on every access, so it follows changes to the cached
        /// record.
        /// </summary>
        public Kunde KundeMem => AppData.KundeList.Get(KundeID);

        public string AdresseGesamt {
            get {
                return Helpers.FormatAdresse(AdrStrasse, AdrPlz, AdrOrt, AdrPostfach, AdrLand);
            }
        }
        public string LiefAdresseGesamt {
            get {
                return Helpers.FormatAdresse(LiefStrasse, LiefPlz, LiefOrt, LiefPostfach, LiefLand);
            }
        }

        public string AnredeTitleName {
            get {
                return Helpers.FormatAnredeTitelName(Anrede, Vorname, Nachname, Titel);
            }
        }

        /// <summary>
        /// The document Name is the fallback when Firma is blank.
        /// </summary>
        public string FirmaName {
            get {
                return Firma.WhitespaceToNullString() ?? (Name);
            }
        }

        /// <summary>
        /// Last print time from the "Druck" marker in Historie; a failing lookup is logged and
        /// gives null.
        /// </summary>
        public DateTime? Gedruckt {
            get {
                try {
                    return GetDatumFromHistorie("Druck");
                }
                catch (Exception e) {
                    Common.HandleException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Lock time from the last GoBGesperrt line that SetGesperrt writes; errors are logged and
        /// give null.
        /// </summary>
        public DateTime? GoBGeperrt {
            get {
                try {
                    return GetDatumFromHistorie("GoBGesperrt");
                }
                catch (Exception e) {
                    Common.HandleException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Last time from the "PDF" marker in Historie; errors are logged and give null.
        /// </summary>
        public DateTime? PdfErstellt {
            get {
                try {
                    return GetDatumFromHistorie("PDF");
                }
                catch (Exception e) {
                    Common.HandleException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Last time from the "Email" marker in Historie; errors are logged and give null.
        /// </summary>
        public DateTime? EmailVersandt {

            get {
                try {
                    return GetDatumFromHistorie("Email");
                }
                catch (Exception e) {
                    Common.HandleException(e);
                    return null;
                }
            }
        }
        

        #endregion

        /// <summary>
        /// Another name for the Buchung navigation collection, not the filtered list from
        /// GetBuchungen.
        /// </summary>
        public ICollection<Buchung> Buchungen => Buchung;

        /// <summary>
        /// Two documents are equal when their IDs are equal, whatever their other fields.
        /// </summary>
        public bool Equals(Dokument other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return ID.Equals(other.ID);
        }

        public override bool Equals(object obj) {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an instance of a derived type never equals a
            // plain Dokument, even with the same ID.
            if (this.GetType() != obj.GetType()) return false;

            return Equals((Dokument)obj);
        }

        /// <summary>
        /// Consistent with Equals; ID must not change while the document is held in a hash-based
        /// set or as a dictionary key.
        /// </summary>
        public override int GetHashCode() {
            return ID.GetHashCode();
        }
    }
}
