using System.Text;
using Sdl.LanguagePlatform.Core;

namespace WeldaTo
{
    /// <summary>
    /// Collects the plain text of the segment elements it visits; tags add none.
    /// </summary>
    public class ListTranslationProviderElementVisitor : ISegmentElementVisitor
    {
        private ListTranslationOptions _options;
        private StringBuilder _plainText = new StringBuilder();

        public ListTranslationProviderElementVisitor(ListTranslationOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Empties what was collected, before the next segment is visited.
        /// </summary>
        public void Reset()
        {
            _plainText.Clear();
        }

        /// <summary>
        /// Adds the text's value.
        /// </summary>
        public void VisitText(Text text)
        {
            _plainText.Append(text.Value);
        }

        /// <summary>
        /// A tag adds no text.
        /// </summary>
        public void VisitTag(Tag tag)
        {
        }
    }
}
