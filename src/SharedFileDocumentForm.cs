namespace Desktop.WinForms;

/// <summary>
/// A window that shows one file in tabs and hands load failures to the reporter its start gives.
/// </summary>
public abstract class SharedFileDocumentForm : Form
{
    private readonly Action<Exception, string> _exceptionReporter;

    protected SharedFileDocumentForm(string path, Action<Exception, string> exceptionReporter, string kind)
    {
        FilePath = path;
        _exceptionReporter = exceptionReporter;
        Text = $"{Path.GetFileName(path)} - {kind}";
        Size = new(900, 650);
    }

    protected string FilePath { get; }

    protected TabControl CreateTabs() => new() { Dock = DockStyle.Fill };

    /// <summary>
    /// Lists the name and folder always, the rest only where the file exists: a missing file is
    /// reported by the load.
    /// </summary>
    protected void AddPropertiesTab(TabControl tabs, string title)
    {
        var list = new ListView { Dock = DockStyle.Fill, View = View.Details };
        list.Columns.Add("Property", 150);
        list.Columns.Add("Value", 500);
        var file = new FileInfo(FilePath);
        list.Items.Add(new ListViewItem(["Name", file.Name]));
        list.Items.Add(new ListViewItem(["Folder", file.DirectoryName ?? ""]));
        if (file.Exists)
        {
            list.Items.Add(new ListViewItem(["Size", $"{file.Length:N0} bytes"]));
            list.Items.Add(new ListViewItem(["Created", file.CreationTime.ToString()]));
            list.Items.Add(new ListViewItem(["Modified", file.LastWriteTime.ToString()]));
            list.Items.Add(new ListViewItem(["Attributes", file.Attributes.ToString()]));
        }
        var tab = new TabPage(title);
        tab.Controls.Add(list);
        tabs.TabPages.Add(tab);
    }

    protected void HandleFailure(Exception ex, string context) => _exceptionReporter(ex, context);
}
