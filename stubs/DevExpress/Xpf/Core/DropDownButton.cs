// Stand-in for DevExpress: DevExpress.Xpf.Core.DropDownButton, a button that opens its popup
// (a PopupMenu or any other element) below itself when clicked.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Core
{
    public class DropDownButton : Button
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(
            "PopupContent", typeof(object), typeof(DropDownButton));

        public static readonly DependencyProperty PopupControlProperty = DependencyProperty.Register(
            "PopupControl", typeof(object), typeof(DropDownButton));

        private Popup _popup;
        private Border _popupBorder;

        public object PopupContent
        {
            get => GetValue(PopupContentProperty);
            set => SetValue(PopupContentProperty, value);
        }

        public object PopupControl
        {
            get => GetValue(PopupControlProperty);
            set => SetValue(PopupControlProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            var content = PopupControl ?? PopupContent;
            if (content is ContextMenu menu)
            {
                menu.PlacementTarget = this;
                menu.Placement = PlacementMode.Bottom;
                menu.IsOpen = true;
            }
            else if (content is UIElement element)
            {
                if (_popup == null)
                {
                    _popupBorder = new Border { Background = SystemColors.WindowBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) };
                    _popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false, Child = _popupBorder };
                }
                if (!ReferenceEquals(_popupBorder.Child, element)) _popupBorder.Child = element;
                _popup.IsOpen = true;
            }
        }
    }
}
