// Stand-in for DevExpress WPF editors (DevExpress.Xpf.Editors), which no registry serves: TextEdit is a WPF
// TextBox whose EditValue follows its Text; DateEdit is a WPF DatePicker.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(RoutedEvent routedEvent, object oldValue, object newValue)
            : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent("EditValueChanged",
            RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(TextEdit));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        /// <summary>
        /// Typing copies the raw text into EditValue. Unlike DevExpress's TextEdit, there is no
        /// mask and no EditValueType conversion, so EditValue holds the text as a string.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            string current = EditValue == null ? "" : EditValue.ToString();
            if (current != Text)
            {
                EditValue = Text;
            }
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextEdit edit = (TextEdit)d;
            string text = e.NewValue == null ? "" : e.NewValue.ToString();
            if (edit.Text != text)
            {
                edit.Text = text;
            }
            if (e.OldValue != null || e.NewValue != null)
            {
                edit.RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent, e.OldValue, e.NewValue));
            }
        }
    }

    public class DateEdit : DatePicker
    {
    }
}
