/*
 * Routed-event payload held in public mutable fields: an action, two control types, optional IDs,
 * a status number and a date range.
 */
namespace SelroLor.UserControls
{
  public class ShowEventsArgs : System.Windows.RoutedEventArgs
  {
    public ControlAction Action;
    /// <summary>
    /// Internal, unlike most fields here, so only code in this assembly can read or set this field
    /// and ControlType.
    /// </summary>
    internal ControlType CallingControl;
    public System.Guid? CallingId;
    internal ControlType ControlType;
    public int? DokumentStatus;
    public System.Guid? OpenId;
    public System.DateTime? SelectedEndDate;
    public System.DateTime? SelectedStartDate;
  }
}
