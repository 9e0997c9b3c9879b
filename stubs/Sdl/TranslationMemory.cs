// Stand-in for the host editor's API (Sdl.LanguagePlatform.TranslationMemory): only what the
// plug-in calls.
using System.Collections;
using System.Collections.Generic;
using Sdl.Core.Globalization;
using Sdl.LanguagePlatform.Core;

namespace Sdl.LanguagePlatform.TranslationMemory
{
    /// <summary>
    /// What kind of search the host asks for.
    /// </summary>
    public enum SearchMode
    {
        NormalSearch,
        ConcordanceSearch,
        TargetConcordanceSearch
    }

    /// <summary>
    /// The host's settings for one search.
    /// </summary>
    public class SearchSettings
    {
        public SearchMode Mode { get; set; }

        public int MaxResults { get; set; }
    }

    /// <summary>
    /// The results found for one searched segment.
    /// </summary>
    public class SearchResults : IEnumerable<SearchResult>
    {
        private readonly List<SearchResult> _results = new List<SearchResult>();

        public Segment SourceSegment { get; set; }

        public int Count
        {
            get { return _results.Count; }
        }

        public void Add(SearchResult result)
        {
            _results.Add(result);
        }

        public IEnumerator<SearchResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One translation unit found, with its score.
    /// </summary>
    public class SearchResult
    {
        public SearchResult(TranslationUnit translationUnit)
        {
            MemoryTranslationUnit = translationUnit;
        }

        public TranslationUnit MemoryTranslationUnit { get; private set; }

        public ScoringResult ScoringResult { get; set; }
    }

    /// <summary>
    /// The score of a result and the penalties applied to it.
    /// </summary>
    public class ScoringResult
    {
        public ScoringResult()
        {
            Penalties = new List<Penalty>();
        }

        public int BaseScore { get; set; }

        public List<Penalty> Penalties { get; private set; }

        public List<SegmentRange> MatchingConcordanceRanges { get; set; }

        public void ApplyPenalty(Penalty penalty)
        {
            Penalties.Add(penalty);
        }
    }

    /// <summary>
    /// What a penalty is for.
    /// </summary>
    public enum PenaltyType
    {
        MissingFormatting,
        TextReplacement
    }

    /// <summary>
    /// Points taken off a result's score.
    /// </summary>
    public class Penalty
    {
        public Penalty(PenaltyType type, int malus)
        {
            Type = type;
            Malus = malus;
        }

        public PenaltyType Type { get; private set; }

        public int Malus { get; private set; }
    }

    /// <summary>
    /// Where a translation unit comes from.
    /// </summary>
    public enum TranslationUnitOrigin
    {
        Unknown,
        TM,
        MachineTranslation
    }

    /// <summary>
    /// A source segment and its translation.
    /// </summary>
    public class TranslationUnit
    {
        public Segment SourceSegment { get; set; }

        public Segment TargetSegment { get; set; }

        public PersistentObjectToken ResourceId { get; set; }

        public TranslationUnitOrigin Origin { get; set; }

        public ConfirmationLevel ConfirmationLevel { get; set; }
    }

    /// <summary>
    /// The outcome of adding or updating a translation unit.
    /// </summary>
    public class ImportResult
    {
    }

    /// <summary>
    /// How translation units are added or updated.
    /// </summary>
    public class ImportSettings
    {
    }
}
