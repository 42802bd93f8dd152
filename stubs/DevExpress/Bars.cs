// Stand-in for the DevExpress WinForms suite (not served by any registry): bar items and the ribbon
// on plain Windows Forms controls. Not the vendor's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, object link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public object Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ListItemClickEventArgs : EventArgs
    {
        public ListItemClickEventArgs(int index) { Index = index; }
        public int Index { get; }
    }
    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    /// <summary>An item of the ribbon; each link is a control that shows it.</summary>
    public class BarItem : Component
    {
        private string _Caption = "";
        private bool _Enabled = true;
        private BarItemVisibility _Visibility;
        protected readonly List<Control> _Links = new List<Control>();

        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Image indexes are only stored and no link in this stub draws an image, while the library
        /// shows the image at that index from the bar's or ribbon's image list.
        /// </summary>
        public int ImageIndex { get; set; }
        public int LargeImageIndex { get; set; }
        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get => _Caption;
            set { _Caption = value; foreach (Control link in _Links) ShowCaption(link); }
        }
        public bool Enabled
        {
            get => _Enabled;
            set { _Enabled = value; foreach (Control link in _Links) link.Enabled = value; }
        }
        public BarItemVisibility Visibility
        {
            get => _Visibility;
            // Only Never hides a link here, so an OnlyInCustomizing item stays visible at run
            // time, whereas the library shows such an item only while the bars are being
            // customized.
            set { _Visibility = value; foreach (Control link in _Links) link.Visible = value != BarItemVisibility.Never; }
        }

        public void PerformClick()
        {
            if (_Enabled) OnClick();
        }
        protected virtual void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this, null));

        internal Control CreateLink()
        {
            Control link = MakeLink();
            link.Enabled = _Enabled;
            link.Visible = _Visibility != BarItemVisibility.Never;
            ShowCaption(link);
            _Links.Add(link);
            return link;
        }
        protected virtual Control MakeLink()
        {
            var button = new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, Margin = new Padding(1) };
            button.Click += (s, e) => PerformClick();
            return button;
        }
        protected virtual void ShowCaption(Control link) => link.Text = _Caption;

        /// <summary>A menu entry for this item.</summary>
        internal ToolStripItem CreateMenuItem()
        {
            var menuItem = new ToolStripMenuItem(_Caption) { Enabled = _Enabled };
            menuItem.Click += (s, e) => PerformClick();
            return menuItem;
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool _Down;
        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down
        {
            get => _Down;
            set { _Down = value; foreach (Control link in _Links) link.BackColor = value ? SystemColors.ControlDark : SystemColors.Control; }
        }
        protected override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            base.OnClick();
        }
    }

    public class BarStaticItem : BarItem
    {
        protected override Control MakeLink() => new Label { AutoSize = true };
    }
    /// <summary>
    /// Both are plain buttons in this stub: BarButtonGroup holds no items and BarListItem has no
    /// strings or list, unlike the library, where the group shows its items in a row and the list
    /// item shows its strings as entries.
    /// </summary>
    public class BarButtonGroup : BarItem { }
    public class BarListItem : BarItem { }

    /// <summary>A button that raises ItemClick and drops down its sub items.</summary>
    public class BarSubItem : BarItem
    {
        public List<BarItem> ItemLinks { get; } = new List<BarItem>();
        public void AddItem(BarItem item) => ItemLinks.Add(item);
        protected override void OnClick()
        {
            base.OnClick();
            if (ItemLinks.Count == 0 || _Links.Count == 0) return;
            var menu = new ContextMenuStrip();
            menu.Items.AddRange(ItemLinks.Select(i => i.CreateMenuItem()).ToArray());
            Control link = _Links.FirstOrDefault(l => l.Visible && l.IsHandleCreated) ?? _Links[0];
            if (link.IsHandleCreated) menu.Show(link, new Point(0, link.Height));
        }
    }

    /// <summary>Drops down the open MDI children of its form; a choice activates that child.</summary>
    public class BarMdiChildrenListItem : BarItem
    {
        public event ListItemClickEventHandler ListItemClick;
        protected override void OnClick()
        {
            base.OnClick();
            Control link = _Links.FirstOrDefault(l => l.IsHandleCreated);
            Form form = link?.FindForm();
            if (form == null) return;
            var menu = new ContextMenuStrip();
            Form[] children = form.MdiChildren;
            for (int i = 0; i < children.Length; i++)
            {
                int index = i;
                menu.Items.Add(children[i].Text, null, (s, e) => { children[index].Activate(); ListItemClick?.Invoke(this, new ListItemClickEventArgs(index)); });
            }
            menu.Show(link, new Point(0, link.Height));
        }
    }

    /// <summary>Hosts its repository item's editor and carries the value.</summary>
    public class BarEditItem : BarItem
    {
        private object _EditValue;
        public RepositoryItem Edit { get; set; }
        public int Width { get; set; } = 120;
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => _EditValue;
            set
            {
                if (Equals(_EditValue, value)) return;
                _EditValue = value;
                foreach (Control link in _Links) Show(link.Controls[1], value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override Control MakeLink()
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(1) };
            panel.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(0, 6, 0, 0) });
            Control editor = Edit != null ? Edit.CreateEditor(() => EditValue, v => EditValue = v) : new Label();
            editor.Width = Math.Max(Width, editor is CheckBox ? 16 : 60);
            panel.Controls.Add(editor);
            return panel;
        }
        protected override void ShowCaption(Control link) => link.Controls[0].Text = Caption;

        private void Show(Control editor, object value)
        {
            switch (editor)
            {
                case PopupContainerEdit popup: popup.EditValue = value; break;
                case CheckBox box: box.Checked = Convert.ToBoolean(value ?? false); break;
                case NumericUpDown spin: spin.Value = Convert.ToDecimal(value ?? 0); break;
                case ComboBox combo:
                    // items added after the editor was made are taken first, so a value set in code shows
                    if (Edit is RepositoryItemComboBox list && combo.Items.Count != list.Items.Count)
                    {
                        combo.Items.Clear();
                        combo.Items.AddRange(list.Items.ToArray());
                    }
                    combo.SelectedItem = combo.Items.Cast<object>().FirstOrDefault(i => Equals(i is ImageComboBoxItem image ? image.Value : i, value));
                    break;
                case TextBox text: text.Text = value?.ToString() ?? ""; break;
            }
        }
    }

    /// <summary>The skins offered as a list; a choice raises Gallery.ItemClick.</summary>
    public class RibbonGalleryBarItem : BarItem
    {
        public GalleryControlGallery Gallery { get; } = new GalleryControlGallery();
        protected override Control MakeLink()
        {
            var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            list.DropDown += (s, e) => { list.Items.Clear(); list.Items.AddRange(Gallery.Items.ToArray()); };
            list.Items.AddRange(Gallery.Items.ToArray());
            list.SelectedIndexChanged += (s, e) => { if (list.SelectedItem != null) Gallery.RaiseItemClick(this, (GalleryItem)list.SelectedItem); };
            return list;
        }
        protected override void ShowCaption(Control link) { }
    }

    public class GalleryItem
    {
        public GalleryItem(string caption) { Caption = caption; Tag = caption; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public override string ToString() => Caption;
    }

    public class GalleryControlGallery
    {
        public List<GalleryItem> Items { get; } = new List<GalleryItem>();
        public event GalleryItemClickEventHandler ItemClick;
        public void RaiseItemClick(object sender, GalleryItem item) => ItemClick?.Invoke(sender, new GalleryItemClickEventArgs(item));
    }
}

namespace DevExpress.XtraBars.Localization
{
    public class BarLocalizer
    {
        /// <summary>
        /// Setting Active changes no caption in this stub, whereas the library's bars take their
        /// built-in strings from the active localizer.
        /// </summary>
        public static BarLocalizer Active { get; set; }
    }
}

namespace DevExpress.XtraBars.Helpers
{
    public static class SkinHelper
    {
        /// <summary>The skin names the stand-in offers.</summary>
        public static readonly string[] SkinNames = { "Blue", "Black", "Caramel", "Coffee", "Lilian", "Money Twins", "Seven", "Valentine" };

        /// <summary>
        /// Fills the gallery with the fixed eight SkinNames, and choosing one applies no skin here,
        /// while the library lists the skins registered with the application and switches the look
        /// on a click.
        /// </summary>
        public static void InitSkinGallery(RibbonGalleryBarItem gallery)
        {
            gallery.Gallery.Items.Clear();
            foreach (string name in SkinNames) gallery.Gallery.Items.Add(new GalleryItem(name));
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010, MacOffice }

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item) { Item = item; }
        public GalleryItem Item { get; }
    }
    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class RibbonPageGroupEventArgs : EventArgs { }

    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
    }

    public class RibbonPageGroup : Component
    {
        internal readonly FlowLayoutPanel _Items = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Location = new Point(4, 16) };
        private FlowLayoutPanel _Column;
        internal readonly GroupBox _Box = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Left };
        public RibbonPageGroup() { _Box.Controls.Add(_Items); }
        public string Text { get => _Box.Text; set => _Box.Text = value; }
        public string Name { get; set; }
        public RibbonPageGroup(string text) : this() { Text = text; }
        /// <summary>Items stand in columns of three.</summary>
        public void AddItem(BarItem item)
        {
            if (_Column == null || _Column.Controls.Count == 3)
            {
                _Column = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Margin = new Padding(0) };
                _Items.Controls.Add(_Column);
            }
            _Column.Controls.Add(item.CreateLink());
        }
    }

    public class RibbonPage : Component
    {
        internal readonly TabPage _Tab = new TabPage { AutoScroll = true };
        public string Text { get => _Tab.Text; set => _Tab.Text = value; }
        public string Name { get; set; }
        public RibbonPage() { }
        public RibbonPage(string text) { Text = text; }
        public void AddGroup(RibbonPageGroup group)
        {
            _Tab.Controls.Add(group._Box);
            group._Box.BringToFront();
        }
    }

    /// <summary>The application button's menu.</summary>
    public class ApplicationMenu : Component
    {
        internal readonly ContextMenuStrip _Menu = new ContextMenuStrip();
        public void AddItem(BarItem item) => _Menu.Items.Add(item.CreateMenuItem());
        public void HidePopup() => _Menu.Close();
    }

    /// <summary>The application button, then a tab per page, each page a row of groups.</summary>
    public class RibbonControl : Panel
    {
        private readonly Button _ApplicationButton = new Button { Dock = DockStyle.Left, Width = 48, Text = "☰" };
        private readonly TabControl _Pages = new TabControl { Dock = DockStyle.Fill };
        private bool _Minimized;
        private int _LastClick;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 130;
            Controls.Add(_Pages);
            Controls.Add(_ApplicationButton);
            _ApplicationButton.Click += (s, e) =>
            {
                int now = Environment.TickCount;
                if (now - _LastClick < SystemInformation.DoubleClickTime)
                {
                    _LastClick = 0;
                    ApplicationButtonDropDownControl?.HidePopup();
                    ApplicationButtonDoubleClick?.Invoke(this, EventArgs.Empty);
                    return;
                }
                _LastClick = now;
                ApplicationButtonDropDownControl?._Menu.Show(_ApplicationButton, new Point(0, _ApplicationButton.Height));
            };
        }

        public List<BarItem> Items { get; } = new List<BarItem>();
        public ApplicationMenu ApplicationButtonDropDownControl { get; set; }
        /// <summary>
        /// RibbonStyle is only stored and the panel looks the same for every value, unlike the
        /// library, where it changes the ribbon's look.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; } = RibbonControlStyle.Office2007;
        public Bitmap ApplicationIcon { get => _ApplicationButton.Image as Bitmap; set => _ApplicationButton.Image = value; }
        public event EventHandler ApplicationButtonDoubleClick;

        public bool Minimized
        {
            get => _Minimized;
            // Minimizing only sets the height to 28 pixels, rather than collapsing the pages into
            // pop-ups shown on a tab click as the library does.
            set { _Minimized = value; Height = value ? 28 : 130; }
        }

        public void AddPage(RibbonPage page) => _Pages.TabPages.Add(page._Tab);
        public void SelectPage(RibbonPage page) => _Pages.SelectedTab = page._Tab;
    }
}
