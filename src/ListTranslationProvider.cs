using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.TranslationMemoryApi;

namespace WeldaTo
{
    /// <summary>
    /// The provider the host calls: it hands out a language direction for each language pair.
    /// </summary>
    public class ListTranslationProvider : ITranslationProvider
    {
        public ListTranslationProvider(ListTranslationOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Gets the options every language direction of this provider uses.
        /// </summary>
        public ListTranslationOptions Options { get; private set; }

        /// <summary>
        /// Makes the language direction for the given language pair.
        /// </summary>
        public ITranslationProviderLanguageDirection GetLanguageDirection(LanguagePair languageDirection)
        {
            return new ListTranslationProviderLanguageDirection(this, languageDirection);
        }
    }
}
