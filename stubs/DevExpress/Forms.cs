// Stand-in for the DevExpress WinForms suite (not served by any registry): the types and members
// that this program names, on plain Windows Forms. Not the vendor's code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    /// <summary>A skin is a name; the stand-in shows it as the form's back colour.</summary>
    public class UserLookAndFeel
    {
        private readonly Control _Owner;
        public UserLookAndFeel(Control owner) { _Owner = owner; }
        public string SkinName { get; private set; } = "Blue";

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
            if (_Owner != null)
                _Owner.BackColor = SkinColor(skinName);
        }

        public static Color SkinColor(string skinName)
        {
            int hash = 0;
            foreach (char c in skinName ?? "") hash = hash * 31 + c;
            return Color.FromArgb(200 + (hash & 0x1F), 200 + ((hash >> 5) & 0x1F), 200 + ((hash >> 10) & 0x1F));
        }
    }

    public class DefaultLookAndFeel : System.ComponentModel.Component { }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel(this); }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
    }
}

namespace DevExpress.Utils
{
    public class ImageCollection : System.ComponentModel.Component { }

    /// <summary>A small window with a caption and a message, shown until Close.</summary>
    public class WaitDialogForm : Form
    {
        private readonly Label _Message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        public WaitDialogForm(string message, string caption)
        {
            Text = caption;
            _Message.Text = message;
            Size = new Size(260, 90);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(_Message);
            Show();
        }
        public string Caption { get => Text; set => Text = value; }
        public void SetCaption(string caption) { _Message.Text = caption; }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; }
        public string Text { get; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position) { SelectedControl = control; ControlMousePosition = position; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Asks GetActiveObjectInfo for the text when the pointer rests on a control that uses it.</summary>
    public class ToolTipController : System.ComponentModel.Component
    {
        private readonly ToolTip _ToolTip = new ToolTip();
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>The owner is asked for and shows the tooltip; view is the part of it that the pointer rests on.</summary>
        internal void Attach(Control owner, Control view)
        {
            view.MouseHover += (s, e) => ShowFor(owner, view.PointToClient(Control.MousePosition));
        }

        internal string ShowFor(Control control, Point position)
        {
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, position);
            GetActiveObjectInfo?.Invoke(this, args);
            // a hover that comes after the control has left its window (a closed popup) shows nothing
            if (args.Info != null && args.Info.Text != null && control.TopLevelControl != null)
                _ToolTip.Show(args.Info.Text, control, position.X + 12, position.Y + 12, 4000);
            return args.Info?.Text;
        }
    }
}
