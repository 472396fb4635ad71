/*
 * A WPF user control that edits attachments kept as one semicolon-separated string, where a
 * trailing "#" on an entry marks it to be attached to an email. The control does no file work
 * itself: its button clicks and checkbox changes are passed on as public events for the host to
 * handle. Static helpers turn that string into AnhangItem objects and add or remove single
 * entries, rewriting the caller's string through a ref parameter.
 */
namespace SelroLor.SubControls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using DevExpress.Utils.Extensions;

    /// <inheritdoc cref="UserControl" />
    /// <summary>
    ///     Anhänge Editor Control
    /// </summary>
    public partial class AttachmentControl
    {
        public static readonly DependencyProperty ShowAttachToEmailColumnProperty =
            DependencyProperty.Register(nameof(ShowAttachToEmailColumn), typeof(bool), typeof(AttachmentControl),
                new PropertyMetadata(false));

        /// <summary>
        /// No metadata is given, so the value starts as null until the host sets it.
        /// </summary>
        public static readonly DependencyProperty AttachmentsProperty =
            DependencyProperty.Register(nameof(Attachments), typeof(string),
                typeof(AttachmentControl));

        public bool ShowAttachToEmailColumn
        {
            get => (bool) GetValue(ShowAttachToEmailColumnProperty);
            set => SetValue(ShowAttachToEmailColumnProperty, value);
        }

        public string Attachments
        {
            get => (string) GetValue(AttachmentsProperty);
            set => SetValue(AttachmentsProperty, value);
        }

        public AttachmentControl()
        {
            InitializeComponent();
            // Makes the control itself the data context of MainGrid, so bindings inside the grid
            // resolve against properties such as Attachments and ShowAttachToEmailColumn.
            MainGrid.DataContext = this;
        }

        private void BtnGridOpenAnhangClick(object sender, RoutedEventArgs e)
        {
            OpenAnhangClick?.Invoke(sender, e);
        }

        private void BtnAddAttachmentClick(object sender, RoutedEventArgs e)
        {
            AddAttachmentClick?.Invoke(sender, e);
        }

        private void BtnDeleteAttachmentClick(object sender, RoutedEventArgs e)
        {
            DeleteAttachmentClick?.Invoke(sender, e);
        }

        private void chkBox_Checked(object sender, RoutedEventArgs e)
        {
            // The focused row is passed on, and it becomes null if that row is not an AnhangItem.
            var e2 = new ChangedAttachmentEventArgs {AnhangItem = AnhangGridControl.GetFocusedRow() as AnhangItem};
            CheckboxChangedClick?.Invoke(sender, e2);
        }

        public AnhangItem GetCurrentAnhangItem()
        {
            // Uses the grid's CurrentItem, not its focused row; the cast gives null for anything
            // that is not an AnhangItem.
            return AnhangGridControl.CurrentItem as AnhangItem;
        }

        public event EventHandler<EventArgs> OpenAnhangClick;

        public event EventHandler<EventArgs> AddAttachmentClick;

        public event EventHandler<EventArgs> DeleteAttachmentClick;

        public class ChangedAttachmentEventArgs : EventArgs
        {
            public AnhangItem AnhangItem { get; set; }
        }

        public event EventHandler<ChangedAttachmentEventArgs> CheckboxChangedClick;

        #region Anhang Handling

        /// <summary>
        ///     gibt anhänge für vorgegebenen pAnhang string zurück
        /// </summary>
        public static List<AnhangItem> GetAnhangenFromAnhangString(string pAnhang)
        {
            var anhangList = new List<AnhangItem>();
            // Null or whitespace input returns an empty list. For example, "a.pdf#;;b.txt" yields
            // a.pdf with AttachToEmail true and b.txt with false, and the empty middle segment is
            // dropped.
            if (!string.IsNullOrWhiteSpace(pAnhang))
                pAnhang.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries).ForEach(x => anhangList.Add(
                    new AnhangItem
                    {
                        Name = x.EndsWith("#") ? x.Substring(0, x.Length - 1) : x,
                        AttachToEmail = x.EndsWith("#")
                    }));
            return anhangList;
        }

        public static void AddAttachment(ref string pAnhangString, AnhangItem pNewAhnang)
        {
            var addFile = pNewAhnang.Name;
            // The name is matched as a substring, so an entry that already contains it, with or
            // without "#", counts as present. A null string becomes just the new entry, for
            // example "a.pdf#;".
            if (pAnhangString?.Contains(addFile) != true) pAnhangString += $"{addFile}{(pNewAhnang.AttachToEmail ? "#" : "")};";
        }

        public static void RemoveAttachment(ref string pAnhangString, AnhangItem pDeletedAnhangItem)
        {
            var removeFile = pDeletedAnhangItem.Name;
            // Only the exact form with the matching flag is removed, so removing a.pdf with
            // AttachToEmail false leaves "a.pdf#;" unchanged.
            if (pAnhangString.Contains(removeFile))
                pAnhangString =
                    pAnhangString.Replace($"{removeFile}{(pDeletedAnhangItem.AttachToEmail ? "#" : "")};", "");
        }

        #endregion

        public class AnhangItem : ICloneable
        {
            public string Name { get; set; }
            public bool AttachToEmail { get; set; }

            public object Clone()
            {
                // Both properties are a string and a bool, so the shallow copy is independent of
                // the original.
                return MemberwiseClone();
            }
        }
    }
}
