// Stand-in for the host editor's API (Sdl.LanguagePlatform.Core): only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sdl.LanguagePlatform.Core.Tokenization;

namespace Sdl.LanguagePlatform.Core
{
    /// <summary>
    /// A source and a target culture.
    /// </summary>
    public class LanguagePair
    {
        public LanguagePair(CultureInfo sourceCulture, CultureInfo targetCulture)
        {
            SourceCulture = sourceCulture;
            TargetCulture = targetCulture;
        }

        public CultureInfo SourceCulture { get; private set; }

        public CultureInfo TargetCulture { get; private set; }
    }

    /// <summary>
    /// Text and tags of one segment, in order.
    /// </summary>
    public class Segment
    {
        public Segment()
            : this(CultureInfo.InvariantCulture)
        {
        }

        public Segment(CultureInfo culture)
        {
            Culture = culture;
            Elements = new List<SegmentElement>();
        }

        public CultureInfo Culture { get; set; }

        public List<SegmentElement> Elements { get; set; }

        public List<Token> Tokens { get; set; }

        public void Add(string text)
        {
            Add(new Text(text));
        }

        public void Add(SegmentElement element)
        {
            Elements.Add(element);
        }

        /// <summary>
        /// A deep copy: the elements are copied too.
        /// </summary>
        public Segment Duplicate()
        {
            Segment copy = new Segment(Culture);
            copy.Elements = Elements.Select(element => element.Duplicate()).ToList();
            return copy;
        }

        /// <summary>
        /// The elements one after another: texts as their value, tags as their markup.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(Elements);
        }
    }

    /// <summary>
    /// One element of a segment.
    /// </summary>
    public abstract class SegmentElement
    {
        public abstract void AcceptSegmentElementVisitor(ISegmentElementVisitor visitor);

        public abstract SegmentElement Duplicate();
    }

    /// <summary>
    /// Plain text in a segment.
    /// </summary>
    public class Text : SegmentElement
    {
        public Text(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public override void AcceptSegmentElementVisitor(ISegmentElementVisitor visitor)
        {
            visitor.VisitText(this);
        }

        public override SegmentElement Duplicate()
        {
            return new Text(Value);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// Whether a tag opens, closes or stands alone.
    /// </summary>
    public enum TagType
    {
        Start,
        End,
        Standalone
    }

    /// <summary>
    /// A formatting tag in a segment. Its markup is <c>&lt;anchor id=TagID&gt;</c>,
    /// <c>&lt;/anchor&gt;</c> or <c>&lt;anchor id=TagID/&gt;</c>.
    /// </summary>
    public class Tag : SegmentElement
    {
        public Tag(TagType type, string tagId, int anchor)
        {
            Type = type;
            TagID = tagId;
            Anchor = anchor;
        }

        public TagType Type { get; set; }

        public string TagID { get; set; }

        public int Anchor { get; set; }

        public override void AcceptSegmentElementVisitor(ISegmentElementVisitor visitor)
        {
            visitor.VisitTag(this);
        }

        public override SegmentElement Duplicate()
        {
            return new Tag(Type, TagID, Anchor);
        }

        public override string ToString()
        {
            switch (Type)
            {
                case TagType.Start:
                    return "<" + Anchor + " id=" + TagID + ">";
                case TagType.End:
                    return "</" + Anchor + ">";
                default:
                    return "<" + Anchor + " id=" + TagID + "/>";
            }
        }
    }

    /// <summary>
    /// Visits the elements of a segment.
    /// </summary>
    public interface ISegmentElementVisitor
    {
        void VisitText(Text text);

        void VisitTag(Tag tag);
    }

    /// <summary>
    /// Characters From to Into, both included, of element Index.
    /// </summary>
    public class SegmentRange
    {
        public SegmentRange(int index, int from, int into)
        {
            Index = index;
            From = from;
            Into = into;
        }

        public int Index { get; set; }

        public int From { get; set; }

        public int Into { get; set; }
    }

    /// <summary>
    /// The id of a stored record.
    /// </summary>
    public class PersistentObjectToken
    {
        public PersistentObjectToken(int id, Guid guid)
        {
            Id = id;
            Guid = guid;
        }

        public int Id { get; private set; }

        public Guid Guid { get; private set; }
    }
}
