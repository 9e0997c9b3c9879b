using System;
using System.Collections.Generic;
using System.Linq;
using Sdl.LanguagePlatform.Core;

namespace WeldaTo
{
    /// <summary>
    /// Puts the tags of a source segment back into a translated string that holds their markup.
    /// </summary>
    public class WeldaTo_TranslationProviderTagPlacer
    {
        private List<Tag> _tags;

        public WeldaTo_TranslationProviderTagPlacer(Segment sourceSegment)
        {
            _tags = sourceSegment.Elements.OfType<Tag>().ToList();
        }

        /// <summary>
        /// True when the markup of every tag of the source segment stands in the target.
        /// </summary>
        public bool CheckTarget(string target)
        {
            return _tags.All(tag => target.Contains(tag.ToString()));
        }

        /// <summary>
        /// Makes a segment of the target in which each tag's markup becomes a copy of that tag and
        /// the text around it becomes Text elements, in order.
        /// </summary>
        public Segment GetTaggedSegment(string target)
        {
            Segment segment = new Segment();
            int position = 0;
            while (position < target.Length)
            {
                Tag next = null;
                int nextIndex = target.Length;
                foreach (Tag tag in _tags)
                {
                    int index = target.IndexOf(tag.ToString(), position, StringComparison.Ordinal);
                    if (index >= 0 && index < nextIndex)
                    {
                        next = tag;
                        nextIndex = index;
                    }
                }

                if (nextIndex > position)
                {
                    segment.Add(target.Substring(position, nextIndex - position));
                }

                if (next != null)
                {
                    segment.Add(next.Duplicate());
                    nextIndex += next.ToString().Length;
                }

                position = nextIndex;
            }

            return segment;
        }
    }
}
