// Stand-in for the host editor's API (Sdl.LanguagePlatform.TranslationMemoryApi): only what the
// plug-in and the host's part call.
using System.Globalization;
using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.TranslationMemory;

namespace Sdl.LanguagePlatform.TranslationMemoryApi
{
    /// <summary>
    /// A translation provider that the host loads.
    /// </summary>
    public interface ITranslationProvider
    {
        /// <summary>
        /// This stub interface declares only GetLanguageDirection. The public ITranslationProvider
        /// also requires members such as Name, Uri, IsReadOnly and SupportsTaggedInput.
        /// </summary>
        ITranslationProviderLanguageDirection GetLanguageDirection(LanguagePair languageDirection);
    }

    /// <summary>
    /// One language direction of a provider, searched by the host.
    /// </summary>
    public interface ITranslationProviderLanguageDirection
    {
        CultureInfo SourceLanguage { get; }

        CultureInfo TargetLanguage { get; }

        ITranslationProvider TranslationProvider { get; }

        bool CanReverseLanguageDirection { get; }

        SearchResults SearchSegment(SearchSettings settings, Segment segment);

        SearchResults[] SearchSegments(SearchSettings settings, Segment[] segments);

        SearchResults[] SearchSegmentsMasked(SearchSettings settings, Segment[] segments, bool[] mask);

        SearchResults SearchText(SearchSettings settings, string searchString);

        SearchResults SearchTranslationUnit(SearchSettings settings, TranslationUnit translationUnit);

        SearchResults[] SearchTranslationUnits(SearchSettings settings, TranslationUnit[] translationUnits);

        SearchResults[] SearchTranslationUnitsMasked(SearchSettings settings, TranslationUnit[] translationUnits, bool[] mask);

        ImportResult AddTranslationUnit(TranslationUnit translationUnit, ImportSettings settings);

        ImportResult[] AddTranslationUnits(TranslationUnit[] translationUnits, ImportSettings settings);

        ImportResult[] AddTranslationUnitsMasked(TranslationUnit[] translationUnits, ImportSettings settings, bool[] mask);

        ImportResult UpdateTranslationUnit(TranslationUnit translationUnit);

        ImportResult[] UpdateTranslationUnits(TranslationUnit[] translationUnits);

        ImportResult[] AddOrUpdateTranslationUnits(TranslationUnit[] translationUnits, int[] previousTranslationHashes, ImportSettings settings);

        ImportResult[] AddOrUpdateTranslationUnitsMasked(TranslationUnit[] translationUnits, int[] previousTranslationHashes, ImportSettings settings, bool[] mask);
    }
}
