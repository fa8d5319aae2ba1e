namespace Desktop.WinForms;

internal static class Program
{
    /// <summary>
    /// Opens the file named by the first argument; --plain turns syntax colouring off.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        Application.Run(new TextDocumentForm(
            args[0],
            (ex, context) => MessageBox.Show(ex.Message, context, MessageBoxButtons.OK, MessageBoxIcon.Error),
            !args.Contains("--plain")));
    }
}
