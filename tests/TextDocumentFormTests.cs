/*
 * Each test writes a temp file, opens the window with a reporter that records failures instead of
 * showing message boxes, waits for its load, then inspects tabs by position: the text control on
 * tab 0, properties on tab 1.
 */
using Xunit;

namespace Desktop.WinForms.Tests;

public sealed class TextDocumentFormTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so this list only holds the current test's reports.
    /// </summary>
    private readonly List<(Exception Error, string Context)> _reported = [];

    /// <summary>Shows the window as the start builds it and pumps until its load has run.</summary>
    private TabControl Open(string path, bool syntaxHighlighting = true)
    {
        var form = new TextDocumentForm(path, (ex, context) => _reported.Add((ex, context)), syntaxHighlighting);
        form.Show();
        var tabs = (TabControl)form.Controls[0];
        // Waits at most about 500 × 10 ms = 5 s, stopping early once text appears or a failure is
        // reported.
        for (var i = 0; i < 500 && tabs.TabPages[0].Controls[0].Text == "" && _reported.Count == 0; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return tabs;
    }

    private static string WriteFile(string content)
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>
    /// The input mixes CRLF, a lone CR and a lone LF; all three must come out as CRLF.
    /// </summary>
    [Fact]
    public void ShowsTheFileWithEveryLineEndingMadeCrLf() =>
        Assert.Equal("a\r\nb\r\nc\r\n", Open(WriteFile("a\r\nb\rc\n")).TabPages[0].Controls[0].Text);

    [Fact]
    public void ColoursCommentsStringsAndKeywordsUnlessPlain()
    {
        // Indexes 3, 7 and 11 fall in the comment's "if", the string and the final "if", so a
        // keyword inside a comment must stay comment-coloured.
        var path = WriteFile("// if\n\"s\" if");
        int ColourAt(RichTextBox text, int index)
        {
            text.Select(index, 1);
            return text.SelectionColor.ToArgb();
        }
        var coloured = (RichTextBox)Open(path).TabPages[0].Controls[0];
        Assert.Equal(Color.ForestGreen.ToArgb(), ColourAt(coloured, 3));
        Assert.Equal(Color.Firebrick.ToArgb(), ColourAt(coloured, 7));
        Assert.Equal(Color.MediumBlue.ToArgb(), ColourAt(coloured, 11));
        var plain = (RichTextBox)Open(path, false).TabPages[0].Controls[0];
        Assert.Equal(SystemColors.WindowText.ToArgb(), ColourAt(plain, 11));
    }

    [Fact]
    public void PropertiesTabListsNameAndSize()
    {
        var path = WriteFile("hello");
        var page = Open(path).TabPages[1];
        var values = ((ListView)page.Controls[0]).Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text);
        Assert.Equal("File properties", page.Text);
        Assert.Contains(Path.GetFileName(path), values);
        // "hello" is five ASCII characters, so the file's length is 5 bytes.
        Assert.Contains("5 bytes", values);
    }

    [Fact]
    public void ReportsAFileThatCannotBeRead()
    {
        Open(Path.Combine(Path.GetTempPath(), "missing", "none.txt"));
        Assert.Equal("Open text document", Assert.Single(_reported).Context);
    }
}
