/*
 * Reads standard input line by line until it ends. Each line becomes a one-text segment in the
 * source culture and is searched in normal mode through a language direction built from the four
 * arguments. The target segment of every result is printed.
 */
using System;
using System.Globalization;
using Sdl.LanguagePlatform.Core;
using Sdl.LanguagePlatform.TranslationMemory;
using Sdl.LanguagePlatform.TranslationMemoryApi;

namespace WeldaTo
{
    /// <summary>
    /// Plays the host's part: translates each line of standard input through the provider.
    /// Arguments: ORGANIZATION ENGINE SOURCELANG TARGETLANG.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ListTranslationOptions options = new ListTranslationOptions
            {
                Organization = args[0],
                Engine = args[1],
                Sourcelangcode = args[2],
                Targetlangcode = args[3]
            };
            // The source code argument is used twice: as the code sent to the service and as the
            // culture of every segment. It must therefore be a name CultureInfo accepts.
            CultureInfo sourceCulture = new CultureInfo(args[2]);
            ITranslationProviderLanguageDirection direction = new ListTranslationProvider(options)
                .GetLanguageDirection(new LanguagePair(sourceCulture, new CultureInfo(args[3])));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Segment segment = new Segment(sourceCulture);
                segment.Add(line);
                foreach (SearchResult result in direction.SearchSegment(new SearchSettings { Mode = SearchMode.NormalSearch }, segment))
                {
                    Console.WriteLine(result.MemoryTranslationUnit.TargetSegment);
                }
            }
        }
    }
}
