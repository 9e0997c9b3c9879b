/*
 * Drives the provider in the host's order: options make a provider, a language pair makes a
 * direction, and the direction is searched. The tests check the returned results and the request
 * lines that the shared service fixture writes to its log. Tests that must prove no request was
 * sent compare the log's length before and after the call. Tag handling is checked end to end
 * through the rockmt engine and directly through the tag placer.
 */
using System;
using System.Globalization;
using System.Linq;
using Sdl.Core.Globalization;
using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.TranslationMemory;
using Sdl.LanguagePlatform.TranslationMemoryApi;
using Xunit;

namespace WeldaTo
{
    /// <summary>
    /// The jobs of the provider, called as the host calls them: provider, language direction, search.
    /// </summary>
    public class ProviderTests : IClassFixture<ServiceFixture>
    {
        private static readonly CultureInfo _english = new CultureInfo("en");
        private static readonly CultureInfo _german = new CultureInfo("de");
        /// <summary>
        /// xUnit makes one fixture instance for the whole class, so its log collects requests from
        /// every test in any order. Assertions therefore look for a line with Contains, or compare
        /// lengths, rather than matching the whole log.
        /// </summary>
        private readonly ServiceFixture _service;

        public ProviderTests(ServiceFixture service)
        {
            _service = service;
        }

        private static ListTranslationProvider Provider(string engine, string targetlangcode = "de")
        {
            return new ListTranslationProvider(new ListTranslationOptions
            {
                Organization = "acme",
                Engine = engine,
                Sourcelangcode = "en",
                Targetlangcode = targetlangcode
            });
        }

        /// <summary>
        /// The language pair is always English to German, whatever targetlangcode says. This lets a
        /// test send the service a code that differs from the pair's culture, as the empty-code and
        /// fr tests do.
        /// </summary>
        private static ITranslationProviderLanguageDirection Direction(string engine, string targetlangcode = "de")
        {
            return Provider(engine, targetlangcode).GetLanguageDirection(new LanguagePair(_english, _german));
        }

        private static SearchSettings Settings(SearchMode mode = SearchMode.NormalSearch)
        {
            return new SearchSettings { Mode = mode };
        }

        private static Segment Plain(string text)
        {
            Segment segment = new Segment(_english);
            segment.Add(text);
            return segment;
        }

        /// <summary>
        /// "Hello &lt;1 id=5&gt;world&lt;/1&gt; &amp; the house"
        /// </summary>
        private static Segment Tagged()
        {
            // The segment is built on Plain, so it carries the English culture. Start and end tags
            // share id 5 and anchor 1, which Tag.ToString renders as <1 id=5> and </1>.
            Segment segment = Plain("Hello ");
            segment.Add(new Tag(TagType.Start, "5", 1));
            segment.Add("world");
            segment.Add(new Tag(TagType.End, "5", 1));
            segment.Add(" & the house");
            return segment;
        }

        [Fact]
        public void RockmtSendsTagsAndGetsThemBackInPlace()
        {
            SearchSettings settings = Settings();
            Segment segment = Tagged();

            SearchResults results = Direction("rockmt").SearchSegment(settings, segment);

            // A log line holds the method and path, then organization, engine, pair and segments.
            // Here the sent text still holds the tag markup, so rockmt gets tags inline on the
            // translate path.
            Assert.Contains("POST /mt/acme/translate acme rockmt en de: Hello <1 id=5>world</1> & the house ->", _service.Log.ToString());
            SearchResult result = Assert.Single(results);
            Segment target = result.MemoryTranslationUnit.TargetSegment;
            // Hello, world, the and house are expected translated, while the tag markup and the
            // ampersand come back as sent.
            Assert.Equal("Hallo <1 id=5>Welt</1> & das Haus", target.ToString());
            // Five elements rather than one Text show that the markup in the reply was turned back
            // into Tag objects.
            Assert.Equal(new[] { typeof(Text), typeof(Tag), typeof(Text), typeof(Tag), typeof(Text) }, target.Elements.Select(e => e.GetType()));
            Assert.Equal(segment.ToString(), result.MemoryTranslationUnit.SourceSegment.ToString());
            Assert.Equal(TranslationUnitOrigin.MachineTranslation, result.MemoryTranslationUnit.Origin);
            Assert.Equal(ConfirmationLevel.Draft, result.MemoryTranslationUnit.ConfirmationLevel);
            Assert.Equal(0, result.ScoringResult.BaseScore);
            // A fresh SearchSettings starts with MaxResults 0, so this expects the search to set 3
            // on the very object it was given.
            Assert.Equal(3, settings.MaxResults);
        }

        [Fact]
        public void KantanmtSendsAndGetsPlainText()
        {
            SearchResult result = Assert.Single(Direction("kantanmt").SearchSegment(Settings(), Tagged()));

            // kantanmt is sent to get_can_translate with the tag markup dropped. Both source and
            // target in the result are then a single Text.
            Assert.Contains("POST /mt/acme/get_can_translate acme kantanmt en de: Hello world & the house ->", _service.Log.ToString());
            Assert.Equal("Hello world & the house", Assert.IsType<Text>(Assert.Single(result.MemoryTranslationUnit.SourceSegment.Elements)).Value);
            Assert.Equal("Hallo Welt & das Haus", Assert.IsType<Text>(Assert.Single(result.MemoryTranslationUnit.TargetSegment.Elements)).Value);
        }

        [Fact]
        public void EmptyLanguageCodeMakesNoRequestAndGivesEmptyTarget()
        {
            // The log's length is recorded first, so an equal length afterwards proves no request
            // line was written during the search.
            int logged = _service.Log.ToString().Length;

            // An empty target code still yields exactly one result, with an empty target, and no
            // call to the service.
            SearchResult result = Assert.Single(Direction("rockmt", "").SearchSegment(Settings(), Plain("Hello")));

            Assert.Equal("", result.MemoryTranslationUnit.TargetSegment.ToString());
            Assert.Equal(logged, _service.Log.ToString().Length);
        }

        [Fact]
        public void PairTheServiceLacksGivesEmptyTarget()
        {
            // The fixture's service has no en-fr pair, so it answers with an empty data list. One
            // result with an empty target is expected, not zero results or an exception.
            SearchResult result = Assert.Single(Direction("deeplmt", "fr").SearchSegment(Settings(), Plain("Hello")));

            Assert.Equal("", result.MemoryTranslationUnit.TargetSegment.ToString());
        }

        [Theory]
        [InlineData(SearchMode.ConcordanceSearch)]
        [InlineData(SearchMode.TargetConcordanceSearch)]
        public void OtherSearchModesMakeNoRequestAndHoldOnlyTheSource(SearchMode mode)
        {
            int logged = _service.Log.ToString().Length;

            // Concordance modes return no results and send no request, yet the results still carry
            // the searched segment.
            SearchResults results = Direction("rockmt").SearchSegment(Settings(mode), Tagged());

            Assert.Empty(results);
            // The rendered strings are compared, markup included, so the tags of the searched
            // segment must survive into SourceSegment.
            Assert.Equal(Tagged().ToString(), results.SourceSegment.ToString());
            Assert.Equal(logged, _service.Log.ToString().Length);
        }

        [Fact]
        public void SearchTextSearchesTheStringInASegmentOfTheSearchedSide()
        {
            ITranslationProviderLanguageDirection direction = Direction("rockmt");

            SearchResults results = direction.SearchText(Settings(), "Good morning");
            // In target concordance mode the string is placed in a segment of the target culture,
            // as the Culture assertion below checks.
            SearchResults targetResults = direction.SearchText(Settings(SearchMode.TargetConcordanceSearch), "Haus");

            Assert.Equal(_english, results.SourceSegment.Culture);
            Assert.Equal("Gut Morgen", Assert.Single(results).MemoryTranslationUnit.TargetSegment.ToString());
            Assert.Equal(_german, targetResults.SourceSegment.Culture);
            Assert.Empty(targetResults);
        }

        [Fact]
        public void SearchSegmentsKeepsTheOrder()
        {
            // The call returns one array entry per input segment, in the order given.
            SearchResults[] results = Direction("mstranslator").SearchSegments(Settings(), new[] { Plain("cat"), Plain("dog") });

            Assert.Equal(new[] { "Katze", "Hund" }, results.Select(r => r.Single().MemoryTranslationUnit.TargetSegment.ToString()));
        }

        [Fact]
        public void SearchSegmentsMaskedRejectsBadInputAndLeavesMaskedOutNull()
        {
            ITranslationProviderLanguageDirection direction = Direction("rockmt");
            Segment[] segments = { Plain("cat"), Plain("dog") };

            // A null segment array must throw ArgumentNullException. Assert.Throws wants the exact
            // type, so a null mask or a mask of the wrong length must throw ArgumentException
            // itself, not its subclass.
            Assert.Throws<ArgumentNullException>(() => direction.SearchSegmentsMasked(Settings(), null, new[] { true }));
            Assert.Throws<ArgumentException>(() => direction.SearchSegmentsMasked(Settings(), segments, null));
            Assert.Throws<ArgumentException>(() => direction.SearchSegmentsMasked(Settings(), segments, new[] { true }));
            SearchResults[] results = direction.SearchSegmentsMasked(Settings(), segments, new[] { false, true });
            // A false mask entry leaves that slot null rather than holding an empty result.
            Assert.Null(results[0]);
            Assert.Equal("Hund", results[1].Single().MemoryTranslationUnit.TargetSegment.ToString());
        }

        [Fact]
        public void SearchTranslationUnitsMaskedSearchesEachUnitsSource()
        {
            ITranslationProviderLanguageDirection direction = Direction("rockmt");
            TranslationUnit[] units =
            {
                new TranslationUnit { SourceSegment = Plain("cat"), TargetSegment = Plain("x") },
                new TranslationUnit { SourceSegment = Plain("dog") }
            };

            // For units, a null mask is accepted and every unit is searched. SearchSegmentsMasked
            // instead throws on a null mask.
            SearchResults[] all = direction.SearchTranslationUnitsMasked(Settings(), units, null);
            SearchResults[] masked = direction.SearchTranslationUnitsMasked(Settings(), units, new[] { false, true });

            Assert.Equal(new[] { "Katze", "Hund" }, all.Select(r => r.Single().MemoryTranslationUnit.TargetSegment.ToString()));
            Assert.Null(masked[0]);
            Assert.Equal("Hund", masked[1].Single().MemoryTranslationUnit.TargetSegment.ToString());
        }

        [Fact]
        public void AddAndUpdateStoreNothing()
        {
            ITranslationProviderLanguageDirection direction = Direction("rockmt");
            TranslationUnit unit = new TranslationUnit { SourceSegment = Plain("cat") };
            // The same unit appears twice, so the two masked slots differ only by their mask
            // entries.
            TranslationUnit[] units = { unit, unit };
            ImportSettings settings = new ImportSettings();

            Assert.NotNull(direction.AddTranslationUnit(unit, settings));
            Assert.NotNull(direction.UpdateTranslationUnit(unit));
            // The masked add-or-update gives one slot per unit: a non-null result where the mask
            // is true, null where it is false. The unmasked batch methods below return empty
            // arrays.
            ImportResult[] masked = direction.AddOrUpdateTranslationUnitsMasked(units, null, settings, new[] { true, false });
            Assert.NotNull(masked[0]);
            Assert.Null(masked[1]);
            Assert.Empty(direction.AddTranslationUnits(units, settings));
            Assert.Empty(direction.AddTranslationUnitsMasked(units, settings, null));
            Assert.Empty(direction.UpdateTranslationUnits(units));
            Assert.Empty(direction.AddOrUpdateTranslationUnits(units, null, settings));
        }

        [Fact]
        public void DirectionTellsItsLanguagesAndProvider()
        {
            ListTranslationProvider provider = Provider("rockmt");

            ITranslationProviderLanguageDirection direction = provider.GetLanguageDirection(new LanguagePair(_english, _german));

            Assert.Equal(_english, direction.SourceLanguage);
            Assert.Equal(_german, direction.TargetLanguage);
            // The direction keeps a reference to the provider that made it, so the same instance
            // comes back.
            Assert.Same(provider, direction.TranslationProvider);
            Assert.False(direction.CanReverseLanguageDirection);
        }

        [Fact]
        public void GetTUlistGivesTheSourceAndTheUnescapedTranslation()
        {
            // get_TUlist returns one pair: the source as given and the translation with its HTML
            // character references decoded. That is why the ampersand and apostrophe appear as
            // plain characters.
            var list = new MTClient().get_TUlist("acme", "rockmt", "Tom & the dog's house", "en", "de");

            Assert.Equal(new[] { "Tom & the dog's house", "Tom & das Hund's Haus" }, Assert.Single(list));
        }

        [Fact]
        public void TagPlacerRefusesAReplyMissingATagAndPlacesTagsWhereTheReplyHasThem()
        {
            WeldaTo_TranslationProviderTagPlacer placer = new WeldaTo_TranslationProviderTagPlacer(Tagged());

            // The reply lacks the end tag's markup, so CheckTarget fails even though the start tag
            // is present.
            Assert.False(placer.CheckTarget("Hallo <1 id=5>Welt & das Haus"));
            // The placer finds the start tag at position 0, so no empty text is added before it.
            // The text up to the end tag becomes one Text, and the scan stops after the end tag's
            // markup.
            Segment placed = placer.GetTaggedSegment("<1 id=5>Welt</1>");
            Assert.Equal(new[] { typeof(Tag), typeof(Text), typeof(Tag) }, placed.Elements.Select(e => e.GetType()));
            Assert.Equal("<1 id=5>Welt</1>", placed.ToString());
        }
    }
}
