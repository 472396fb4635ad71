/*
 * A WPF dialog that moves an unpaid document to a payment reminder, a first or last dunning
 * notice, or marks it as not to be dunned. DataBind must run first. It stores the document,
 * preselects the next dunning level, and loads the fee, interest rate, due date and subject for
 * that level from AppSettings. CalcBetrag recomputes the fee, interest and total from those
 * fields. On confirm, BtnExitClick either only records the no-dunning status, or builds and saves
 * a new dunning document and exposes its ID through MahnungId.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
	/// <summary>
	/// Interaction logic for MahnungWindow.xaml
	/// </summary>
	public partial class MahnungWindow
	{
		/// <summary>
		/// Set only by DataBind. CalcBetrag, the radio handlers (except the no-dunning one) and the
		/// confirm handler dereference it, so they fail into their catch blocks if the window is
		/// used before DataBind.
		/// </summary>
		private Dokument _dokument;
		public MahnungWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Assigned only after a new dunning document has been saved, so it stays null after cancel
		/// or the no-dunning path.
		/// </summary>
		public Guid? MahnungId { get; set; }
		/// <summary>
		/// Ends false on cancel and on the no-dunning path, and true when confirm creates a
		/// document.
		/// </summary>
		public bool GotoMahnungen { get; set; }

		public void DataBind(Dokument pDokument)
		{
			try
			{
				_dokument = pDokument;
				DataContext = _dokument;

				// When the source is already a reminder or notice, the no-dunning option is
				// hidden, so only escalation remains.
				if (_dokument.Typ.HasValue &&
				    (_dokument.Typ.Value == (int) DokumentTyp.Zahlungserinnerung ||
				     _dokument.Typ.Value == (int) DokumentTyp.ErsteMahnung ||
				     _dokument.Typ.Value == (int) DokumentTyp.LetzteMahnung))
				{
					rbKeineMahnung.Visibility =Visibility.Collapsed;
				}

				if (_dokument.Mahnstatus.HasValue)
				{
					// Selects the level after the current status: Zahlungserinnerung leads to the
					// first notice, and both ErsteMahnung and LetzteMahnung lead to the last
					// notice. Any other status starts at a reminder. The handlers are called
					// directly because setting IsChecked in code raises no Click, and they load
					// the defaults for that level.
					switch ((MahnStatus) _dokument.Mahnstatus.Value)
					{
						case MahnStatus.Zahlungserinnerung:
							rbErsteMahnung.IsChecked = true;
							RbErsteMahnung_OnClick(null, null);
							break;
						case MahnStatus.ErsteMahnung:
							rbLetzteMahnung.IsChecked = true;
							RbLetzteMahnung_OnClick(null, null);
							break;
						case MahnStatus.LetzteMahnung:
							rbLetzteMahnung.IsChecked = true;
							RbLetzteMahnung_OnClick(null, null);
							break;
						default:
							rbZahlungserinnerung.IsChecked = true;
							RbZahlungserinnerung_OnClick(null, null);
							break;
					}
				}
				else
				{
					rbZahlungserinnerung.IsChecked = true;
					RbZahlungserinnerung_OnClick(null, null);
				}

				// This runs after the radio handler, so the CalcBetrag call inside the handler
				// used the old day count and must be repeated below.
				tbVerzugszinsenTage.Text = _dokument.ZahlungsverzugTage.ToNullString();
				CalcBetrag();
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
		}

		/// <summary>
		/// Nulls count as zero in the total. For example, an open sum of 1000, a fee of 5 and
		/// interest of 12.50 give 1,017.50. The n2 format follows the current culture.
		/// </summary>
		private void CalcBetrag()
		{
			var summe = _dokument.OffeneSumme;
			var mahnkosten = tbMahnkosten.EditValue.ToDecimal();
			tbMahnkostenBetrag.Text = $"{mahnkosten:n2}";

			var zins = tbVerzugszinsen.EditValue.ToDecimal();
			var zinstage = tbVerzugszinsenTage.EditValue.GetInteger();
			var zinsenbetrag = Helpers.CalculateZinsen(summe, zins, zinstage);
			tbVerzugszinsenBetrag.Text = $"{zinsenbetrag:n2}";

			var sumtotal = summe.GetValueOrDefault() + mahnkosten.GetValueOrDefault() + zinsenbetrag.GetValueOrDefault();
			tbGesamtsumme.Text = $"{sumtotal:n2}";
		}

		private void RbZahlungserinnerung_OnClick(object pSender, RoutedEventArgs pE)
		{
			// The previous override is restored in finally rather than reset to null, so a
			// caller's cursor survives this handler.
			var cursor = Mouse.OverrideCursor;
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				tbMahnkosten.EditValue = AppSettings.MahnungZahlungserinnerungGebühr;
				tbVerzugszinsen.EditValue = AppSettings.MahnungZahlungserinnerungZinsen;
				// A missing Frist setting makes the due date today.
				deFälligkeit.EditValue = DateTime.Now.Date.AddDays(AppSettings.MahnungZahlungserinnerungFrist ?? 0);
				tbBetreff.Text = AppSettings.MahnungZahlungserinnerungBez + " : " + _dokument.Name;
				CalcBetrag();
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
			finally
			{
				Mouse.OverrideCursor = cursor;
			}
		}

		private void RbErsteMahnung_OnClick(object pSender, RoutedEventArgs pE)
		{
			var cursor = Mouse.OverrideCursor;
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				tbMahnkosten.EditValue = AppSettings.MahnungErsteMahnungGebühr;
				tbVerzugszinsen.EditValue = AppSettings.MahnungErsteMahnungZinsen;
				deFälligkeit.EditValue = DateTime.Now.Date.AddDays(AppSettings.MahnungErsteMahnungFrist ?? 0);
				tbBetreff.Text = AppSettings.MahnungErsteMahnungBez + " : " + _dokument.Name;
				CalcBetrag();
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
			finally
			{
				Mouse.OverrideCursor = cursor;
			}
		}

		private void RbLetzteMahnung_OnClick(object pSender, RoutedEventArgs pE)
		{
			var cursor = Mouse.OverrideCursor;
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				tbMahnkosten.EditValue = AppSettings.MahnungLetzteMahnungGebühr;
				tbVerzugszinsen.EditValue = AppSettings.MahnungLetzteMahnungZinsen;
				deFälligkeit.EditValue = DateTime.Now.Date.AddDays(AppSettings.MahnungLetzteMahnungFrist ?? 0);
				tbBetreff.Text = AppSettings.MahnungLetzteMahnungBez + " : " + _dokument.Name;
				CalcBetrag();
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
			finally
			{
				Mouse.OverrideCursor = cursor;
			}
		}

		/// <summary>
		/// Fields are cleared without calling CalcBetrag, so the amount and total boxes keep their
		/// last values.
		/// </summary>
		private void RbKeineMahnung_OnClick(object pSender, RoutedEventArgs pE)
		{
			try
			{
				tbMahnkosten.EditValue = string.Empty;
				tbVerzugszinsen.EditValue = string.Empty;
				deFälligkeit.EditValue = null;
				tbBetreff.Text = string.Empty;
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
		}

		private void tbMahnkosten_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
		{
			try
			{
				// The total is recomputed only while the user edits this box. Programmatic changes
				// from the radio handlers skip this, because those handlers call CalcBetrag
				// themselves.
				if (tbMahnkosten.IsKeyboardFocusWithin)
				{
					CalcBetrag();
				}
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
		}

		private void tbVerzugszinsen_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
		{
			try
			{
				if (tbVerzugszinsen.IsKeyboardFocusWithin)
				{
					CalcBetrag();
				}
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
		}

		private void tbVerzugszinsenTage_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
		{
			try
			{
				if (tbVerzugszinsenTage.IsKeyboardFocusWithin)
				{
					CalcBetrag();
				}
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
		}

		private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
		{
			GotoMahnungen = false;
			DialogResult = false;
		}

		private void BtnExitClick(object pSender, RoutedEventArgs pE)
		{
			var cursor = Mouse.OverrideCursor;
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;

				// These defaults survive only if no radio button is checked.
				var typ = DokumentTyp.Zahlungserinnerung;
				var mahnstatus = MahnStatus.Storniert;
				GotoMahnungen = true;

				// ReSharper disable once MergeIntoPattern
				if (rbZahlungserinnerung.IsChecked == true)
				{
					typ = DokumentTyp.Zahlungserinnerung;
					mahnstatus = MahnStatus.Zahlungserinnerung;
				}
				// ReSharper disable once MergeIntoPattern
				else if (rbErsteMahnung.IsChecked == true)
				{
					typ = DokumentTyp.ErsteMahnung;
					mahnstatus = MahnStatus.ErsteMahnung;
				}
				// ReSharper disable once MergeIntoPattern
				else if (rbLetzteMahnung.IsChecked == true)
				{
					typ = DokumentTyp.LetzteMahnung;
					mahnstatus = MahnStatus.LetzteMahnung;
				}
				// ReSharper disable once MergeIntoPattern
				else if (rbKeineMahnung.IsChecked == true)
				{
					// Only the source document's status changes here. No new document is created,
					// so MahnungId stays null.
					mahnstatus = MahnStatus.KeineMahnung;
					GotoMahnungen = false;
					DokumentDal.SetMahnstatus(_dokument, mahnstatus);
					DialogResult = true;
					return;
				}

				var dok = DokumentDal.Create(typ);
				DokumentDal.CopyKundenFields(dok, _dokument);

				dok.Nextmahnung = deFälligkeit.DateTime;
				dok.Mahnstatus = (int)mahnstatus;
				dok.Betreff = tbBetreff.Text;
				// Numbers the positions 1, 2 and 3. The interest position uses the counter without
				// incrementing it because it comes last.
				var position = 1;

				// The first position carries the open sum as a gross amount with 0% VAT.
				var pos = PositionDal.Create(dok, position++);
				dok.Position.Add(pos);
				pos.Name = _dokument.Name;
				pos.Ustprozent = 0;
				pos.Brutto = _dokument.OffeneSumme;
				pos.IstPreisBrutto = true;
				pos.RenewPreise();
				PositionDal.Update(pos, dok.DokumentTyp);

				// A fee position is added only when both the amount and its label are filled in.
				if (!string.IsNullOrWhiteSpace(tbMahnkosten.DisplayText) && !string.IsNullOrWhiteSpace(tbMahnkostenText.Text))
				{
					pos = PositionDal.Create(dok, position++);
					dok.Position.Add(pos);
					pos.Name = tbMahnkostenText.DisplayText;
					pos.Ustprozent = 0;
					pos.Brutto = tbMahnkosten.DisplayText.ToDecimal();
					pos.IstPreisBrutto = true;
					pos.RenewPreise();
					PositionDal.Update(pos, dok.DokumentTyp);
				}

				if (!string.IsNullOrWhiteSpace(tbVerzugszinsenText.DisplayText) && !string.IsNullOrWhiteSpace(tbVerzugszinsen.DisplayText))
				{
					pos = PositionDal.Create(dok, position);
					dok.Position.Add(pos);
					pos.Name = tbVerzugszinsenText.DisplayText;
					pos.Ustprozent = 0;
					// The amount is parsed back from the text that CalcBetrag displayed, so the
					// saved interest matches what the user saw.
					pos.Brutto = tbVerzugszinsenBetrag.Text.ToDecimal();
					pos.IstPreisBrutto = true;
					pos.Beschreibung = "Verzugszinsen in der Höhe von " + tbVerzugszinsen.DisplayText + " für " +
					                   tbVerzugszinsenTage.DisplayText + " Tage Zahlungsverzug.";
					pos.RenewPreise();
					PositionDal.Update(pos, dok.DokumentTyp);
				}

				// Runs after all positions have been added, so the totals include the fee and
				// interest.
				dok.Calc(true);

				// If the source is an invoice, the new document references it and the status is
				// set on it. If the source is already a dunning document, its reference is carried
				// forward and the status goes to the invoice found by that name in
				// AppData.DokumentList. If no invoice matches, no status is set.
				if (_dokument.Typ != (int)DokumentTyp.Zahlungserinnerung &&
					_dokument.Typ != (int)DokumentTyp.ErsteMahnung &&
					_dokument.Typ != (int)DokumentTyp.LetzteMahnung)
				{
					dok.Referenz = _dokument.Name;
					DokumentDal.SetMahnstatus(_dokument, mahnstatus);
				}
				else
				{
					dok.Referenz = _dokument.Referenz;
					var invoice = AppData.DokumentList.FirstOrDefault(pX => pX.Name == _dokument.Referenz);
					if(invoice != null)
					DokumentDal.SetMahnstatus(invoice, mahnstatus);
				}

				// The document is saved before its ID is published through MahnungId and before
				// DialogResult closes the dialog.
				DokumentDal.Update(dok);
				MahnungId = dok.ID;
				AppDataSettings.UserSettings.Save();
				DialogResult = true;
			}
			catch (Exception ex)
			{
				Common.HandleException(ex);
				Common.ShowExceptionMessageBox(ex);
			}
			finally
			{
				Mouse.OverrideCursor = cursor;
			}
		}
	}
}
