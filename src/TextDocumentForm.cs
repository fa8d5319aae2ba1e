/*
 * Shows a file's text read-only on a "Text" tab beside a file-properties tab, loading it
 * asynchronously the first time the form is shown. Line endings are normalized, then, if
 * highlighting is on and the text has at most a million characters, one regex pass colors
 * comments, quoted strings, tags and listed keywords. Any failure goes to HandleFailure.
 */
using System.Text.RegularExpressions;

namespace Desktop.WinForms;

public sealed class TextDocumentForm : SharedFileDocumentForm
{
    /// <summary>
    /// At a given position the earliest matching branch wins, so a keyword inside a comment or
    /// string is consumed with it and keeps that token's color.
    /// </summary>
    private static readonly Regex TokenPattern = new(
        """
        <!--[\s\S]*?-->|<[/?]?[A-Za-z][^>]*>|//.*?$|/\*[\s\S]*?\*/|"(?:\\.|[^"\\])*"|'(?:\\.|[^'\\])*'|\b(?:abstract|as|async|await|bool|break|case|catch|class|const|continue|def|else|enum|export|false|for|foreach|function|if|import|in|interface|let|namespace|new|null|private|protected|public|return|static|string|struct|this|throw|true|try|using|var|void|while|yield)\b
        """,
        RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

    private readonly bool _syntaxHighlighting;
    private readonly RichTextBox _text = new() { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, ScrollBars = RichTextBoxScrollBars.Both, Font = new Font("Consolas", 10) };

    public TextDocumentForm(string path, Action<Exception, string> exceptionReporter, bool syntaxHighlighting)
        : base(path, exceptionReporter, "Text")
    {
        _syntaxHighlighting = syntaxHighlighting;
        var tabs = CreateTabs();
        var tab = new TabPage("Text");
        tab.Controls.Add(_text);
        tabs.TabPages.Add(tab);
        AddPropertiesTab(tabs, "File properties");
        Controls.Add(tabs);
        Shown += async (_, _) => await LoadAsync();
    }

    private async Task LoadAsync()
    {
        try
        {
            var content = await File.ReadAllTextAsync(FilePath);
            // Folds CRLF and lone CR into LF first, then widens each LF, so "a\r\nb\rc" becomes
            // "a\r\nb\r\nc" without doubling existing pairs.
            _text.Text = content
                .Replace("\r\n", "\n", StringComparison.Ordinal)
                .Replace('\r', '\n')
                .Replace("\n", "\r\n", StringComparison.Ordinal);
            if (!_syntaxHighlighting || _text.TextLength > 1_000_000)
                return;
            foreach (Match token in TokenPattern.Matches(_text.Text))
            {
                _text.Select(token.Index, token.Length);
                // Chosen by leading characters: comments green, quoted strings red, tags and
                // keywords blue.
                _text.SelectionColor = token.Value.StartsWith("//", StringComparison.Ordinal) || token.Value.StartsWith("/*", StringComparison.Ordinal) || token.Value.StartsWith("<!--", StringComparison.Ordinal)
                    ? Color.ForestGreen
                    : token.Value.StartsWith("\"", StringComparison.Ordinal) || token.Value.StartsWith("'", StringComparison.Ordinal)
                        ? Color.Firebrick
                        : Color.MediumBlue;
            }
            // Collapses the selection to the start and restores the default color.
            _text.Select(0, 0);
            _text.SelectionColor = SystemColors.WindowText;
        }
        catch (Exception ex) { HandleFailure(ex, "Open text document"); }
    }
}
