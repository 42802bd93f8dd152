// Stand-in for the DevExpress WinForms suite (not served by any registry): the containers that the
// program only declares or attaches. Not the vendor's code.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl { }
    public class XtraTabPage : TabPage { }
}

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel { }
    public class LayoutControlGroup { }
    public class LayoutControlItem { }
    public class EmptySpaceItem { }
}

namespace DevExpress.XtraTabbedMdi
{
    /// <summary>While it has an MDI parent, the children are shown maximized, one at a time, as tabs would; detached, they float again.</summary>
    public class XtraTabbedMdiManager : Component
    {
        private Form _MdiParent;
        public Form MdiParent
        {
            get => _MdiParent;
            set
            {
                Form parent = value ?? _MdiParent;
                _MdiParent = value;
                if (parent != null)
                    foreach (Form child in parent.MdiChildren) child.WindowState = value != null ? FormWindowState.Maximized : FormWindowState.Normal;
            }
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public class ProgressEventArgs : System.EventArgs { }
}
