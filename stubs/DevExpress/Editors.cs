// Stand-in for the DevExpress WinForms suite (not served by any registry): editors and panels on
// their Windows Forms twins. Not the vendor's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple }

    public class EditorButton { }

    public class EditorButtonCollection : List<EditorButton>
    {
        public new void AddRange(IEnumerable<EditorButton> buttons) { base.AddRange(buttons); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; }
        public object Value { get; }
        public int ImageIndex { get; }
        public override string ToString() => Description;
    }

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);
}

namespace DevExpress.XtraEditors
{
    public class AppearanceOptions { public bool UseFont { get; set; } }
    public class AppearanceObject
    {
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class LabelControl : Label { public LabelControl() { AutoSize = true; } }
    public class SimpleButton : Button { }
    public class TextEdit : TextBox
    {
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// BorderStyle is only stored and the panel keeps its own Windows Forms border, unlike the
        /// library, where NoBorder hides the frame.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        /// <summary>
        /// The caption font is never applied, even with Options.UseFont set, whereas the library
        /// draws the group caption in it.
        /// </summary>
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private SplitPanelVisibility _Visibility;
        public SplitPanelVisibility PanelVisibility
        {
            get => _Visibility;
            set
            {
                _Visibility = value;
                Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TrackBarControl : TrackBar, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A plain panel with no items or Properties, unlike the library's RadioGroup, which shows a
    /// radio button per item.
    /// </summary>
    public class RadioGroup : Panel { }

    public class SpinEdit : NumericUpDown
    {
        /// <summary>
        /// Maximum is raised from the NumericUpDown default of 100, but Minimum stays 0, so a Value
        /// below 0 throws ArgumentOutOfRangeException, while the library's spin edit sets no limits
        /// by default.
        /// </summary>
        public SpinEdit() { Maximum = decimal.MaxValue; Properties = new RepositoryItemSpinEdit(this); }
        public RepositoryItemSpinEdit Properties { get; }
        public object EditValue { get => Value; set => Value = Convert.ToDecimal(value); }
        public event EventHandler EditValueChanged { add => ValueChanged += value; remove => ValueChanged -= value; }
        /// <summary>Clears ChangingText once the text is written, as .NET does; Mono leaves it set when the text is the same.</summary>
        public override string Text { get => base.Text; set { base.Text = value; ChangingText = false; } }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; }
        public object EditValue { get => Checked; set => Checked = Convert.ToBoolean(value); }
    }

    /// <summary>The panel that a popup container edit shows below itself.</summary>
    public class PopupContainerControl : Panel
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }

    /// <summary>
    /// A read-only text with a drop-down button that shows the PopupContainerControl in a small
    /// borderless window; closing it asks QueryResultValue for the new value.
    /// </summary>
    public class PopupContainerEdit : UserControl
    {
        private readonly TextBox _Text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly Button _Button = new Button { Text = "▼", Dock = DockStyle.Right, Width = 22 };
        private readonly RepositoryItemPopupContainerEdit _Properties;
        private Form _DropDown;
        private object _EditValue;

        public PopupContainerEdit(RepositoryItemPopupContainerEdit properties)
        {
            _Properties = properties;
            Height = 22;
            Width = 150;
            Controls.Add(_Text);
            Controls.Add(_Button);
            _Button.Click += (s, e) => ShowPopup();
            if (properties.PopupControl != null)
                properties.PopupControl.OwnerEdit = this;
        }

        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get => _EditValue;
            set
            {
                if (Equals(_EditValue, value)) return;
                _EditValue = value;
                _Text.Text = value?.ToString() ?? "";
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsPopupOpen => _DropDown != null;

        public void ShowPopup()
        {
            PopupContainerControl popup = _Properties.PopupControl;
            if (popup == null || _DropDown != null) return;
            popup.OwnerEdit = this;
            _DropDown = new Form
            {
                FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual,
                Location = PointToScreen(new Point(0, Height)), ClientSize = new Size(Math.Max(popup.Width, 200), Math.Max(popup.Height, 120)),
            };
            popup.Dock = DockStyle.Fill;
            popup.Visible = true;
            _DropDown.Controls.Add(popup);
            _DropDown.Deactivate += (s, e) => { if (_DropDown != null) ClosePopup(); };
            _DropDown.Show(FindForm());
        }

        public void ClosePopup()
        {
            Form dropDown = _DropDown;
            _DropDown = null;
            if (dropDown != null)
            {
                dropDown.Controls.Clear();
                dropDown.Close();
            }
            var args = new QueryResultValueEventArgs(EditValue);
            _Properties.RaiseQueryResultValue(this, args);
            EditValue = args.Value;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor that a BarEditItem hosts or a TreeList column shows.</summary>
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>Makes the editor that shows and changes the owner's value.</summary>
        public abstract Control CreateEditor(Func<object> getValue, Action<object> setValue);
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public override Control CreateEditor(Func<object> getValue, Action<object> setValue)
        {
            var box = new TextBox { Width = 120, Text = getValue()?.ToString() ?? "" };
            box.TextChanged += (s, e) => setValue(box.Text);
            return box;
        }
    }
    /// <summary>
    /// All three give a single-line text box here, unlike the library's multi-line memo, image
    /// picture and radio buttons.
    /// </summary>
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }
    public class RepositoryItemPictureEdit : RepositoryItemTextEdit { }
    public class RepositoryItemRadioGroup : RepositoryItemTextEdit { }

    public class RepositoryItemSpinEdit : RepositoryItem
    {
        private readonly NumericUpDown _Owner;
        public RepositoryItemSpinEdit() { }
        internal RepositoryItemSpinEdit(NumericUpDown owner) { _Owner = owner; }
        /// <summary>
        /// Buttons are only collected and the editor draws none of them, unlike the library, where
        /// each is shown beside the value.
        /// </summary>
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        private decimal _MaxValue = decimal.MaxValue;
        public decimal MaxValue
        {
            get => _MaxValue;
            set { _MaxValue = value; if (_Owner != null) _Owner.Maximum = value; }
        }
        public override Control CreateEditor(Func<object> getValue, Action<object> setValue)
        {
            var spin = new SpinEdit { Width = 80, Maximum = MaxValue, Value = Convert.ToDecimal(getValue() ?? 0) };
            spin.ValueChanged += (s, e) => setValue(spin.Value);
            return spin;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckBox _Owner;
        public RepositoryItemCheckEdit() { }
        internal RepositoryItemCheckEdit(CheckBox owner) { _Owner = owner; }
        /// <summary>
        /// On an item made with the public constructor, as a bar editor's is, Caption reads null
        /// and a set value is dropped, while the library keeps the caption.
        /// </summary>
        public string Caption { get => _Owner?.Text; set { if (_Owner != null) _Owner.Text = value; } }
        /// <summary>Raised before the box takes its new value.</summary>
        public event EventHandler Click;
        public event EventHandler CheckStateChanged;

        public override Control CreateEditor(Func<object> getValue, Action<object> setValue)
        {
            var box = new CheckBox { AutoCheck = false, AutoSize = true, Checked = Convert.ToBoolean(getValue() ?? false) };
            box.Click += (s, e) =>
            {
                Click?.Invoke(box, e);
                setValue(!Convert.ToBoolean(getValue() ?? false));
                CheckStateChanged?.Invoke(box, e);
            };
            return box;
        }
    }

    public class ComboBoxItemCollection : List<object> { }

    /// <summary>A drop-down list; an ImageComboBoxItem gives its Value, any other item itself.</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public override Control CreateEditor(Func<object> getValue, Action<object> setValue)
        {
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            combo.DropDown += (s, e) =>
            {
                if (combo.Items.Count == Items.Count) return;
                combo.Items.Clear();
                combo.Items.AddRange(Items.ToArray());
            };
            combo.Items.AddRange(Items.ToArray());
            combo.SelectedIndexChanged += (s, e) =>
            {
                object item = combo.SelectedItem;
                setValue(item is ImageComboBoxItem image ? image.Value : item);
            };
            return combo;
        }
    }
    /// <summary>
    /// Shows item descriptions only and draws no image for ImageIndex, while the library draws it
    /// from its image list.
    /// </summary>
    public class RepositoryItemImageComboBox : RepositoryItemComboBox { }

    public class RepositoryItemPopupContainerEdit : RepositoryItem
    {
        public PopupContainerControl PopupControl { get; set; }
        public event QueryResultValueEventHandler QueryResultValue;
        internal void RaiseQueryResultValue(object sender, QueryResultValueEventArgs e) => QueryResultValue?.Invoke(sender, e);

        public override Control CreateEditor(Func<object> getValue, Action<object> setValue)
        {
            var edit = new PopupContainerEdit(this) { EditValue = getValue() };
            edit.EditValueChanged += (s, e) => setValue(edit.EditValue);
            return edit;
        }
    }
}
