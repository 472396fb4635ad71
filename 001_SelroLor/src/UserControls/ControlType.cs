/*
 * Internal list of 22 screen controls numbered 0 to 21 by position, including four separate
 * invoice controls, Rechnungen through Rechnungen4; inserting a member renumbers all later ones.
 */
namespace SelroLor.UserControls
{
  internal enum ControlType
  {
    KundeControl,
    StartControl,
    ProduktControl,
    SettingsControl,
    WiederholungControl,
    ReportsControl,
    VertragControl,
    AngeboteControl,
    AufträgeControl,
    LieferscheineControl,
    RechnungenControl,
    Rechnungen2Control,
    Rechnungen3Control,
    Rechnungen4Control,
    GutschriftenControl,
    BestellungControl,
    AusgabenControl,
    MahnungenControl,
    BriefControl,
    WareneingangControl,
    OffenerAuftragControl,
    KassaControl
  }
}
