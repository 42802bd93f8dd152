// Stand-in for the DevExpress WinForms suite (not served by any registry): a TreeList of one level
// shown as a details ListView. Not the vendor's code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class OptionsColumn { public bool ShowInCustomizationForm { get; set; } = true; }

    public class TreeListColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public bool Visible { get => VisibleIndex >= 0; set => VisibleIndex = value ? Math.Max(VisibleIndex, 0) : -1; }
        public int Width { get; set; } = 120;
        public int AbsoluteIndex { get; internal set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        /// <summary>
        /// Only stored here: no cell uses it as an editor, whereas in DevExpress a column's
        /// ColumnEdit edits its cells in place.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public new void Add(TreeListColumn column) { column.AbsoluteIndex = Count; base.Add(column); }
        public new void AddRange(IEnumerable<TreeListColumn> columns) { foreach (var c in columns) Add(c); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly TreeList _Tree;
        internal readonly Dictionary<int, object> _Values = new Dictionary<int, object>();
        internal DataRow _Row;

        internal TreeListNode(TreeList tree, int id) { _Tree = tree; Id = id; Nodes = new TreeListNodes(tree); }
        public int Id { get; }
        public TreeListNodes Nodes { get; }
        public int ImageIndex { get; set; }

        /// <summary>By column index, field name or column; a bound node also reads its row's fields.</summary>
        public object GetValue(object column)
        {
            TreeListColumn c = _Tree.ColumnOf(column);
            string field = c?.FieldName ?? column as string;
            if (_Row != null && field != null && _Row.Table.Columns.Contains(field)) return _Row[field];
            return c != null && _Values.TryGetValue(c.AbsoluteIndex, out object value) ? value : null;
        }

        public void SetValue(object column, object value)
        {
            TreeListColumn c = _Tree.ColumnOf(column);
            if (c == null) return;
            if (_Row != null && c.FieldName != null && _Row.Table.Columns.Contains(c.FieldName)) _Row[c.FieldName] = value;
            _Values[c.AbsoluteIndex] = value;
            _Tree.RefreshNode(this);
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList _Tree;
        internal readonly List<TreeListNode> _List = new List<TreeListNode>();
        internal TreeListNodes(TreeList tree) { _Tree = tree; }

        public int Count => _List.Count;
        public TreeListNode this[int index] => _List[index];
        public TreeListNode FirstNode => _List.FirstOrDefault();
        public TreeListNode LastNode => _List.LastOrDefault();
        public void Remove(TreeListNode node) { if (node != null) _Tree.RemoveNode(this, node); }
        public void Clear() { foreach (var node in _List.ToList()) _Tree.RemoveNode(this, node); }
        public IEnumerator<TreeListNode> GetEnumerator() => _List.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _List.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList
{
    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public enum HitInfoType { None, Cell, Column, Empty }

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object obj) { Node = node; Column = column; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
    }

    /// <summary>The nodes of one level as the rows of a details list; the visible columns as its columns.</summary>
    public class TreeList : UserControl
    {
        private readonly ListView _View = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
        private TreeListNode _Focused;
        private int _NextId;
        private object _DataSource;
        private ToolTipController _ToolTipController;

        public TreeList()
        {
            Nodes = new TreeListNodes(this);
            Controls.Add(_View);
            Size = new Size(260, 140);
            _View.SelectedIndexChanged += (s, e) =>
            {
                if (_View.SelectedItems.Count > 0) FocusedNode = (TreeListNode)_View.SelectedItems[0].Tag;
            };
            _View.Click += (s, e) => OnClick(e);
            _View.DoubleClick += (s, e) => OnDoubleClick(e);
            _View.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right && ContextMenuStrip != null) ContextMenuStrip.Show(_View, e.Location); };
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListNodes Nodes { get; }
        /// <summary>
        /// Counts the top-level nodes only; DevExpress's AllNodesCount also counts nested nodes,
        /// which this stub never shows.
        /// </summary>
        public int AllNodesCount => Nodes.Count;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public ToolTipController ToolTipController
        {
            get => _ToolTipController;
            set { _ToolTipController = value; value?.Attach(this, _View); }
        }

        public TreeListNode FocusedNode
        {
            get => _Focused;
            set
            {
                if (_Focused == value) return;
                TreeListNode old = _Focused;
                _Focused = value;
                ListViewItem item = _View.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == value);
                if (item != null && !item.Selected) item.Selected = true;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }
        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;

        /// <summary>A DataTable gives a node per row; the columns read the row's fields. Loaded nodes focus the first.</summary>
        public object DataSource
        {
            get => _DataSource;
            set { _DataSource = value; Reload(); }
        }

        public void Reload()
        {
            Nodes.Clear();
            if (_DataSource is DataTable table)
                foreach (DataRow row in table.Rows)
                {
                    var node = new TreeListNode(this, _NextId++) { _Row = row };
                    Nodes._List.Add(node);
                    _View.Items.Add(MakeItem(node));
                }
            if (FocusedNode == null) FocusedNode = Nodes.FirstNode;
        }

        public void BeginUnboundLoad() => _View.BeginUpdate();
        public void EndUnboundLoad() => _View.EndUpdate();

        /// <summary>nodeData: one value, or one per column; the parent is ignored (one level).</summary>
        public TreeListNode AppendNode(object nodeData, object parentNode, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            var node = new TreeListNode(this, _NextId++) { ImageIndex = imageIndex };
            object[] values = nodeData as object[] ?? new[] { nodeData };
            for (int i = 0; i < values.Length; i++) node._Values[i] = values[i];
            Nodes._List.Add(node);
            _View.Items.Add(MakeItem(node));
            if (FocusedNode == null) FocusedNode = node;
            return node;
        }

        public void DeleteNode(TreeListNode node) => Nodes.Remove(node);

        /// <summary>
        /// Gives only None or Cell, with the column found from the sub-item's place among the
        /// visible columns; DevExpress's hit info also reports column headers, empty space and
        /// other regions, which this stub never sets.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            ListViewHitTestInfo hit = _View.HitTest(point);
            var info = new TreeListHitInfo { HitInfoType = HitInfoType.None };
            if (hit.Item != null)
            {
                info.HitInfoType = HitInfoType.Cell;
                info.Node = (TreeListNode)hit.Item.Tag;
                int sub = hit.SubItem != null ? hit.Item.SubItems.IndexOf(hit.SubItem) : 0;
                info.Column = VisibleColumns().ElementAtOrDefault(Math.Max(sub, 0));
            }
            return info;
        }

        internal TreeListColumn ColumnOf(object column)
        {
            switch (column)
            {
                case TreeListColumn c: return c;
                case int index: return index >= 0 && index < Columns.Count ? Columns[index] : null;
                case string field: return Columns.FirstOrDefault(c => c.FieldName == field) ?? Columns.FirstOrDefault(c => c.Name == field);
                default: return null;
            }
        }

        internal void RemoveNode(TreeListNodes owner, TreeListNode node)
        {
            owner._List.Remove(node);
            ListViewItem item = _View.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == node);
            if (item != null) _View.Items.Remove(item);
            if (_Focused == node) FocusedNode = null;
        }

        internal void RefreshNode(TreeListNode node)
        {
            ListViewItem item = _View.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == node);
            if (item == null) return;
            int index = item.Index;
            _View.Items[index] = MakeItem(node);
        }

        private IEnumerable<TreeListColumn> VisibleColumns() => Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex);

        private ListViewItem MakeItem(TreeListNode node)
        {
            // The list's columns are made once, from the columns visible when the first item is
            // built; columns added, hidden or moved afterwards never appear, whereas DevExpress
            // shows column changes at once.
            if (_View.Columns.Count == 0)
                foreach (TreeListColumn c in VisibleColumns()) _View.Columns.Add(c.Caption ?? c.FieldName, c.Width);
            string[] texts = VisibleColumns().Select(c => node.GetValue(c)?.ToString() ?? "").ToArray();
            return new ListViewItem(texts.Length > 0 ? texts : new[] { "" }) { Tag = node };
        }
    }
}
