using System;
using System.Collections.Generic;
using System.Globalization;
using Sdl.Core.Globalization;
using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.Core.Tokenization;
using Sdl.LanguagePlatform.TranslationMemory;
using Sdl.LanguagePlatform.TranslationMemoryApi;

namespace WeldaTo
{
    /// <summary>
    /// Language direction for one source/target pair. Each segment searched costs one online
    /// request in SearchSegment, and the result is offered as a draft machine translation with base
    /// score 0. The add and update methods store nothing.
    /// </summary>
    public class ListTranslationProviderLanguageDirection : ITranslationProviderLanguageDirection
    {
        //Data passing object
        List<List<string>> listTrans;

        //MT service client
        MTClient _mtClient = new MTClient();


        #region Private Fields

        private ListTranslationProvider _provider;
        private LanguagePair _languageDirection;
        private ListTranslationOptions _options;
        private ListTranslationProviderElementVisitor _visitor;

        #endregion Private Fields


        public ListTranslationProviderLanguageDirection(
           ListTranslationProvider provider, LanguagePair languages)
        {
            _provider = provider;
            _languageDirection = languages;
            _options = _provider.Options;
            // The visitor is created once and kept for the lifetime of this direction, so
            // SearchSegment must reset it before every segment.
            _visitor = new ListTranslationProviderElementVisitor(_options);
        }

        /// <summary>
        /// Gets the language direction's source language
        /// </summary>
        public System.Globalization.CultureInfo SourceLanguage
        {
            get { return _languageDirection.SourceCulture; }
        }

        /// <summary>
        /// Gets the language direction's target language
        /// </summary>
        public System.Globalization.CultureInfo TargetLanguage
        {
            get { return _languageDirection.TargetCulture; }
        }

        /// <summary>
        /// Gets the <see cref="ITranslationProvider"/> that owns the language directions.
        /// </summary>
        public ITranslationProvider TranslationProvider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Search for a translation of a whole segment.
        /// </summary>
        /// <param name="settings">The search settings.</param>
        /// <param name="segment"> The segment to be searched.</param>
        /// <returns>The search results.</returns>
        public SearchResults SearchSegment(SearchSettings settings, Segment segment)
        {
            // Clears what the visitor collected from the previous segment before this segment's
            // elements are visited.
            _visitor.Reset();

            // Accept the visitor, the visitor visits the segment as a whole
            foreach (SegmentElement segmentElement in segment.Elements)
            {
                segmentElement.AcceptSegmentElementVisitor(_visitor);
            }

            //init results
            SearchResults searchResults = new SearchResults();

            //set searched segment into return object
            searchResults.SourceSegment = segment.Duplicate();

            Segment targetsegment = new Segment(_languageDirection.TargetCulture);
            // The segment's string form is what gets sent to the service. For kantanmt it is also
            // stripped of tags first.
            string MTquery = segment.Duplicate().ToString();
            // Only a normal search calls the service. Any other mode returns results that hold the
            // source segment and no translations.
            if (settings.Mode == SearchMode.NormalSearch)
            {
                // This changes the caller's settings object, not a copy.
                settings.MaxResults = 3;

                // Engine names are compared exactly and are case-sensitive. These three engines
                // receive the query with its tags; kantanmt receives plain text.
                if (_options.Engine == "rockmt" || _options.Engine == "mstranslator" || _options.Engine == "deeplmt")
                { listTrans = _mtClient.get_TUlist(_options.Organization, _options.Engine, MTquery, _options.Sourcelangcode, _options.Targetlangcode); }
                else if (_options.Engine == "kantanmt")
                {
                    listTrans = _mtClient.get_TUlist(_options.Organization, _options.Engine, Common.StripTags(MTquery), _options.Sourcelangcode, _options.Targetlangcode);
                }

                // get_TUlist returns exactly one entry per call, even when the service returned no
                // data. In that case the translation text is the escaped empty string.
                if (listTrans.Count >= 1)
                {
                    foreach (List<string> translation in listTrans)
                    {
                        // Each entry is [source sent, escaped translation]. Only index 1 is used.
                        // The same targetsegment is reused on every pass, so further entries would
                        // append to it.
                        targetsegment.Add(translation[1]);
                        // targetsegment is only the fallback target. CreateMTResult may build a
                        // tagged target of its own.
                        searchResults.Add(CreateMTResult(segment, targetsegment, MTquery, translation[1]));
                    }
                }
                else
                {
                    targetsegment.Add("");
                    searchResults.Add(CreateMTResult(segment, targetsegment, MTquery, ""));
                }
            }
            return searchResults;
        }

        /// <summary>
        /// Builds a result marked as coming from a translation memory, with base score 100.
        /// contentPenalty must parse as an integer, otherwise int.Parse throws.
        /// </summary>
        private SearchResult CreateSearchResult(
            Segment searchSegment,
            Segment translation,
            string sourceSegment,
            bool formattingPenalty,
            string contentPenalty)
        {
            // Create a translation unit from the stock translation
            TranslationUnit translationUnit = new TranslationUnit();

            //set source segment
            Segment sourcesegment = new Segment();
            sourcesegment.Add(sourceSegment);
            translationUnit.SourceSegment = sourcesegment;

            // Set Target segment
            translationUnit.TargetSegment = translation;


            // The id is built from this new unit's hash code with an empty GUID, not from any
            // stored record.
            translationUnit.ResourceId = new PersistentObjectToken(translationUnit.GetHashCode(), Guid.Empty);

            // Set Search result match rate
            int percent = 100;


            // Wrap the translation units in search results
            translationUnit.Origin= Sdl.LanguagePlatform.TranslationMemory.TranslationUnitOrigin.TM;

            SearchResult mtResult = new SearchResult(translationUnit);
            mtResult.ScoringResult = new ScoringResult();
            mtResult.ScoringResult.BaseScore = percent;


            //try to set different confirmation mark
            if (formattingPenalty == true)
            {
                // A formatting penalty takes precedence, and contentPenalty is then never parsed.
                translationUnit.ConfirmationLevel = ConfirmationLevel.Draft;
                Penalty penalty = new Penalty(PenaltyType.MissingFormatting, 1);
                mtResult.ScoringResult.ApplyPenalty(penalty);
            }
            else if (int.Parse(contentPenalty) <= 100)
            {
                // Example: contentPenalty "80" gives a penalty of 20. Values above 100 skip this
                // branch, so no penalty is applied and the confirmation level is left unchanged.
                int contentscore = 100 - int.Parse(contentPenalty);
                translationUnit.ConfirmationLevel = ConfirmationLevel.Draft;
                Penalty penalty = new Penalty(PenaltyType.TextReplacement, contentscore);
                mtResult.ScoringResult.ApplyPenalty(penalty);
            }

            return mtResult;
        }

        /// <summary>
        /// Wraps one machine translation as a draft search result. How source and target are built
        /// depends on the engine.
        /// </summary>
        private SearchResult CreateMTResult(
            Segment searchSegment,
            Segment targetSegment,
            string sourcestring,
            string targetstring)
        {
            
            
            // Create a translation unit from the stock translation
            TranslationUnit translationUnit = new TranslationUnit();

            //init source and target segment
            Segment sourcesegment = null;
            Segment targetsegment = null;

            //KantanMT will return HTML tag, do not use here
            if (_options.Engine == "rockmt" || _options.Engine == "mstranslator" || _options.Engine == "deeplmt")
            {
                //set source segment
                sourcesegment = searchSegment.Duplicate();
                // The placer works on a copy of the query segment so it can put the source tags
                // back into the plain translated text.
                WeldaTo_TranslationProviderTagPlacer tagplacer= new WeldaTo_TranslationProviderTagPlacer(sourcesegment);

                translationUnit.SourceSegment = sourcesegment;

                // Set Target segment
                if (tagplacer.CheckTarget(targetstring))
                {
                    //the target tag is at first position, just add to mt result
                    targetsegment = tagplacer.GetTaggedSegment(targetstring).Duplicate();
                    // The tagged target is used only when CheckTarget accepts the returned string.
                    translationUnit.TargetSegment = targetsegment;
                }
                else
                {
                    // Fallback: the plain text segment that SearchSegment built.
                    translationUnit.TargetSegment = targetSegment;
                }

            }
            else if (_options.Engine == "kantanmt")
            {
                //set source segment
                sourcesegment = new Segment();
                // kantanmt returns HTML tags, so both sides are reduced to plain text and no tags
                // are restored.
                sourcesegment.Add(Common.StripTags(sourcestring));
                translationUnit.SourceSegment = sourcesegment;

                // Set Target segment
                targetsegment = new Segment();
                targetsegment.Add(Common.StripTags(targetstring));
                translationUnit.TargetSegment = targetsegment;
            }

            // Not a stable id: it comes from the hash of a unit created on each call.
            translationUnit.ResourceId = new PersistentObjectToken(translationUnit.GetHashCode(), Guid.Empty);

            // Set Search result match rate
           translationUnit.Origin = Sdl.LanguagePlatform.TranslationMemory.TranslationUnitOrigin.MachineTranslation;
            // Machine translations carry no match percentage, so the base score stays 0.
            int percent = 0;

            // Wrap the translation units in search results
            SearchResult mtResult = new SearchResult(translationUnit);
            mtResult.ScoringResult = new ScoringResult();
            mtResult.ScoringResult.BaseScore = percent;
            translationUnit.ConfirmationLevel = ConfirmationLevel.Draft;


            return mtResult;
        }


        #region Unused Component

        public bool CanReverseLanguageDirection
        {
            // Only source to target is offered. This direction is never used the other way round.
            get { return false; }
        }

        #endregion Unused Component


        #region Masking & Others

        /// <summary>
        /// Segments are searched one after another, with one service request each. The result at
        /// index i belongs to segments[i].
        /// </summary>
        public SearchResults[] SearchSegments(SearchSettings settings, Segment[] segments)
        {
            SearchResults[] results = new SearchResults[segments.Length];

            for (int i = 0; i < segments.Length; i++)
            {
                results[i] = SearchSegment(settings, segments[i]);
            }

            return results;
        }

        public SearchResults[] SearchSegmentsMasked(SearchSettings settings, Segment[] segments, bool[] mask)
        {
            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            // The mask must match the segments one for one; a null mask is rejected here.
            if ((mask == null) || (mask.Length != segments.Length))
            {
                throw new ArgumentException("Mask does not match segments or is null");
            }

            SearchResults[] results = new SearchResults[segments.Length];

            for (int i = 0; i < segments.Length; i++)
            {
                if (mask[i])
                {
                    results[i] = SearchSegment(settings, segments[i]);
                }
                else
                {
                    // Masked-out positions stay null, so results keep the same index as their
                    // input segments.
                    results[i] = null;
                }
            }

            return results;
        }
        public SearchResults SearchText(SearchSettings settings, string searchString)
        {
            // it should work only in concordance mode, otherwise the source needs to go into a segment
            // that needs to take into account the related language
            Segment segment = new Segment(_languageDirection.SourceCulture);
            if (settings.Mode == SearchMode.TargetConcordanceSearch)
            {
                // For a target concordance search the text is treated as target-language text.
                segment = new Segment(_languageDirection.TargetCulture);
            }

            segment.Add(searchString);
            SearchResults searchResults = SearchSegment(settings, segment);

            foreach (SearchResult result in searchResults)
            {
                // Match ranges are computed on the result's source or target text, whichever side
                // the search mode concerns.
                if (settings.Mode == SearchMode.ConcordanceSearch)
                {
                    // tokenize segment
                    Segment sourceSegment = result.MemoryTranslationUnit.SourceSegment;
                    sourceSegment.Tokens = Tokenize(sourceSegment);
                    result.ScoringResult.MatchingConcordanceRanges = CollectConcordanceMatchRanges(sourceSegment,
                        searchString);
                }
                else if (settings.Mode == SearchMode.TargetConcordanceSearch)
                {
                    // tokenize segment
                    Segment targetSegment = result.MemoryTranslationUnit.TargetSegment;
                    targetSegment.Tokens = Tokenize(targetSegment);
                    result.ScoringResult.MatchingConcordanceRanges = CollectConcordanceMatchRanges(targetSegment,
                        searchString);
                }
            }

            return searchResults;
        }

        #endregion Masking & Others

        #region Tokenization & Collect Concordance Matchranges

        /// <summary>
        /// Makes one token per non-empty Text element. Tags, null elements and empty texts are
        /// skipped and do not advance the position. Example: "Hello" as the first text gives span
        /// (0, 0, 4), with an inclusive end.
        /// </summary>
        private List<Token> Tokenize(Segment segment)
        {
            List<Token> tokens = new List<Token>();
            int tokenPosition = 0;
            foreach (SegmentElement segmentElement in segment.Elements)
            {
                if (segmentElement != null)
                {
                    Text text = segmentElement as Text;
                    if ((text != null) && !String.IsNullOrEmpty(text.Value))
                    {
                        SimpleToken token = new SimpleToken(text.Value);
                        token.Span = new SegmentRange(tokenPosition, 0, text.Value.Length - 1);
                        tokens.Add(token);
                        tokenPosition++;
                    }
                }
            }

            return tokens;
        }

        /// <summary>
        /// Finds every non-overlapping, case-insensitive occurrence in each text element. Elements
        /// are numbered the same way as in Tokenize, so each range points at the matching token.
        /// Example: "aa" in "aaaa" gives (0, 0, 1) and (0, 2, 3).
        /// </summary>
        private List<SegmentRange> CollectConcordanceMatchRanges(Segment segment, string searchString)
        {
            List<SegmentRange> ranges = new List<SegmentRange>();
            int searchStringLength = searchString.Length;
            int tokenIndex = 0;
            foreach (SegmentElement segmentElement in segment.Elements)
            {
                Text text = segmentElement as Text;
                if ((text != null) && !String.IsNullOrEmpty(text.Value))
                {
                    int index = text.Value.IndexOf(searchString, StringComparison.OrdinalIgnoreCase);
                    while (index >= 0 && index < text.Value.Length)
                    {
                        SegmentRange range = new SegmentRange(tokenIndex, index, index + searchStringLength - 1);
                        ranges.Add(range);
                        index += searchStringLength;
                        // This guard keeps the next search from starting at the end of the text;
                        // otherwise index stays past the end and the loop stops.
                        if (index < text.Value.Length)
                            index = text.Value.IndexOf(searchString, index, StringComparison.OrdinalIgnoreCase);
                    }
                    tokenIndex++;
                }
            }

            return ranges;
        }

        #endregion Tokenization & Collect Concordance Matchranges


        #region Add or Update TU (unused)
        /// <summary>
        /// Search for a translation of a specific translation unit.
        /// </summary>
        /// <param name="settings">The search settings.</param>
        /// <param name="translationUnit"> The translation unit to be searched.</param>
        /// <returns>The search results.</returns>
        public SearchResults SearchTranslationUnit(SearchSettings settings, TranslationUnit translationUnit)
        {
            // Only the unit's source is searched; any target it already has is ignored.
            return SearchSegment(settings, translationUnit.SourceSegment);
        }

        /// <summary>
        /// Search for translations of a specific translation units (batch mode).
        /// </summary>
        /// <param name="settings">The search settings to use for this search.</param>
        /// <param name="translationUnits">The translation units to be searched.</param>
        /// <returns>For each input translation unit, a search result or null if no result was found.</returns>
        public SearchResults[] SearchTranslationUnits(SearchSettings settings, TranslationUnit[] translationUnits)
        {
            SearchResults[] results = new SearchResults[translationUnits.Length];
            for (int i = 0; i < translationUnits.Length; i++)
            {
                results[i] = SearchSegment(settings, translationUnits[i].SourceSegment);
            }

            return results;
        }

        /// <summary>
        /// Search for translations of a specific translation units (batch mode).
        /// </summary>
        /// <param name="settings">The search settings to use for this search.</param>
        /// <param name="translationUnits">The translation units to be searched.</param>
        /// <returns>For each input translation unit, a search result or null if no result was found.</returns>
        public SearchResults[] SearchTranslationUnitsMasked(SearchSettings settings, TranslationUnit[] translationUnits, bool[] mask)
        {
            List<SearchResults> searchResults = new List<SearchResults>();
            int index = 0;
            foreach (TranslationUnit tu in translationUnits)
            {
                // A null mask searches every unit. A mask shorter than the array throws when the
                // index runs past its end.
                if ((mask == null) || (mask[index]))
                {
                    SearchResults searchResult = SearchTranslationUnit(settings, tu);
                    searchResults.Add(searchResult);
                }
                else
                {
                    searchResults.Add(null);
                }
                index++;
            }

            return searchResults.ToArray();
        }


        /// <summary>
        /// Add one or more translation units (batch mode)
        /// </summary>
        /// <param name="translationUnitsArray">the translation units</param>
        /// <param name="settings">import settings determines behaviour for importing or updating existing translation units</param>
        /// <param name="mask">Boolean array of same length as "translationUnits". For each value that is "false", no response will be given for the corresponding translation unit. </param>
        /// <returns>Import result for each input translation unit"/returns>
        ///
        public ImportResult[] AddTranslationUnitsMasked(TranslationUnit[] translationUnits, ImportSettings settings, bool[] mask)
        {
            List<ImportResult> importResults = new List<ImportResult>();
            // Nothing is stored. The array is always empty, not one result per input.
            return importResults.ToArray();
        }



        /// <summary>
        /// Updates Translation Unit.
        /// </summary>
        /// <param name="translationUnit">the tu to update</param>
        /// <returns>Import result</returns>
        public ImportResult UpdateTranslationUnit(TranslationUnit translationUnit)
        {
            // Returns a default result without storing anything.
            return new ImportResult();
        }

        /// <summary>
        /// Update Translation Units (Batch)
        /// </summary>
        /// <param name="translationUnits">Translation Units to update</param>
        /// <returns>Import results</returns>
        public ImportResult[] UpdateTranslationUnits(TranslationUnit[] translationUnits)
        {
            List<ImportResult> importResults = new List<ImportResult>();
            return importResults.ToArray();
        }


        /// <summary>
        /// Add or Update one or more translation units (batch mode)
        /// </summary>
        /// <param name="translationUnitsArray">the translation units</param>
        /// <param name="previousTranslationHashes">TU combined hash of previous TU version is required to update Sdl xlf properly</param>
        /// <param name="settings">import settings determines behaviour for importing or updating existing translation units</param>
        /// <param name="mask">Boolean array of same length as "translationUnits". For each value that is "false", no response will be given for the corresponding translation unit. </param>
        /// <returns>Import result for each input translation unit</returns>
        public ImportResult[] AddOrUpdateTranslationUnitsMasked(TranslationUnit[] translationUnits, int[] previousTranslationHashes, ImportSettings settings, bool[] mask)
        {
            List<ImportResult> importResults = new List<ImportResult>();
            int index = 0;
            foreach (TranslationUnit tu in translationUnits)
            {
                if ((mask == null) || (mask[index]))
                {
                    // Each unmasked unit gets a default ImportResult, and masked units get null,
                    // so results line up by index.
                    ImportResult importResult = AddTranslationUnit(tu, settings);
                    importResults.Add(importResult);
                }
                else
                {
                    importResults.Add(null);
                }
                index++;
            }

            return importResults.ToArray();
        }


        /// <summary>
        /// Adds a single translation unit
        /// </summary>
        /// <param name="translationUnit">the tu</param>
        /// <param name="settings">import settings determines behaviour for importing or updating existing translation unit </param>
        /// <returns>import result</returns>
        public ImportResult AddTranslationUnit(TranslationUnit translationUnit, ImportSettings settings)
        {
            return UpdateTranslationUnit(translationUnit);
        }

        /// <summary>
        /// Add or Update one or more translation units (batch mode)
        /// </summary>
        /// <param name="translationUnitsArray">the translation units</param>
        /// <param name="settings">import settings determines behaviour for importing or updating existing translation unit</param>
        /// <returns>Import result for each input translation unit</returns>
        public ImportResult[] AddTranslationUnits(TranslationUnit[] translationUnits, ImportSettings settings)
        {
            List<ImportResult> importResults = new List<ImportResult>();
            return importResults.ToArray();
        }

        /// <summary>
        /// Add or Update one or more translation units (batch mode)
        /// </summary>
        /// <param name="translationUnitsArray">the translation units</param>
        /// <param name="settings">import settings determines behaviour for importing or updating existing translation unit</param>
        /// <returns>Import result for each input translation unit</returns>
        public ImportResult[] AddOrUpdateTranslationUnits(TranslationUnit[] translationUnits, int[] previousTranslationHashes, ImportSettings settings)
        {
            List<ImportResult> importResults = new List<ImportResult>();

            return importResults.ToArray();
        }

        #endregion Add or Update TU (unused)
    }
}
