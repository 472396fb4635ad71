// Stand-in for the Helper assembly: the namespace AttachmentControl.xaml declares (xmlns:controls)
// and uses no type of. One internal placeholder so the generated using resolves.
namespace Helper.Controls { internal static class NamespacePlaceholder { } }
