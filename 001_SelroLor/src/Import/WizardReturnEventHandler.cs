/*
 * Handler signature for WPF page-function returns, carrying WizardReturnEventArgs as the result.
 */
using System.Windows.Navigation;

namespace SelroLor.Import
{
  public delegate void WizardReturnEventHandler( object sender, ReturnEventArgs<WizardReturnEventArgs> e );
}
