// Stand-in for the host editor's API (Sdl.LanguagePlatform.Core.Tokenization): only what the
// plug-in calls.
namespace Sdl.LanguagePlatform.Core.Tokenization
{
    /// <summary>
    /// A token of a segment and where it stands.
    /// </summary>
    public abstract class Token
    {
        public SegmentRange Span { get; set; }
    }

    /// <summary>
    /// A token of plain text.
    /// </summary>
    public class SimpleToken : Token
    {
        public SimpleToken(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
