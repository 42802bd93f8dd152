using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs the program's windows on one UI thread, as the program does, and answers the modal
/// dialogs they open.
/// </summary>
static class Ui
{
    static readonly Control Invoker;

    static Ui()
    {
        var ready = new ManualResetEvent(false);
        Control created = null;
        var thread = new Thread(() =>
        {
            created = new Control();
            created.CreateControl();
            IntPtr handle = created.Handle;
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.WaitOne();
        Invoker = created;
    }

    public static void Run(Action action) => Invoker.Invoke(action);
    public static T Run<T>(Func<T> function) => (T)Invoker.Invoke(function);

    /// <summary>Lets queued window messages run.</summary>
    public static void Settle(int milliseconds = 200)
    {
        Thread.Sleep(milliseconds);
        Run(Application.DoEvents);
    }

    /// <summary>
    /// Runs the action; each modal dialog it opens is handed to answer (or closed) and its text is
    /// returned.
    /// </summary>
    public static List<string> WithDialogs(Action action, Action<Form> answer = null)
    {
        var texts = new List<string>();
        var seen = new HashSet<Form>();
        using (new System.Threading.Timer(_ => Invoker.BeginInvoke((Action)(() =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
            {
                // a message box paints its text, which it keeps in a field of its own
                var fields = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form));
                texts.Add(string.Join(" ", Controls(form).Select(c => c.Text).Concat(fields).Where(t => !string.IsNullOrEmpty(t))));
                if (answer != null) answer(form);
                else form.Close();
            }
        })), null, 400, 400))
            Run(action);
        return texts;
    }

    /// <summary>Answers a file dialog with the file name.</summary>
    public static Action<Form> FileName(string path) => form =>
    {
        Control name = Controls(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
        name.Text = path;
        Controls(form).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save" || b.Text == "&Open" || b.Text == "&Save").PerformClick();
    };

    public static IEnumerable<Control> Controls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);

    public static void Call(object owner, string method, params object[] arguments) =>
        owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, arguments);

    /// <summary>Where the program beside the tests keeps its settings.</summary>
    public static string SettingsFolder => Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "Settings");

    /// <summary>The settings files as the program ships them.</summary>
    public static void ResetSettings()
    {
        string shipped = Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "../../../../VelneRa/Settings");
        foreach (string file in Directory.GetFiles(shipped))
            File.Copy(file, Path.Combine(Ui.SettingsFolder, Path.GetFileName(file)), true);
    }
}
