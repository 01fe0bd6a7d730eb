using UnityEngine;


namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }


    public enum AlignmentTypes { Left = 0, Center = 1, Right = 2, Justified = 3 }


    /// <summary>
    /// Works as bit flags: Bold 1, Italic 2, Underline 4. Each combined member is a sum, e.g.
    /// BoldItalicUnderline = 1 + 2 + 4 = 7.
    /// </summary>
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        BoldItalic = 3,
        BoldUnderline = 5,
        BoldItalicUnderline = 7,
        ItalicUnderline = 6
    }


    /// <summary>
    /// Enumeration of possible text masking types
    /// </summary>
    public enum MaskingTypes { MaskOff, MaskHard, MaskSoft }


    /// <summary>
    /// Units of texture coordinate space -  Percentage or pixel based.
    /// </summary>
    public enum MaskingOffsetMode { Percentage, Pixel }


    /// <summary>
    /// Enumeration of texture mapping options for text regular text mode
    /// </summary>
    public enum TextureMappingOptions { Character, Line, Paragraph, MatchAspect }


    /// <summary>
    /// Serializable so Unity can save these glyph entries inside assets or components.
    /// </summary>
    [System.Serializable]
    public struct CharacterInfoSDF
    {
        public Rect uv;
        public Rect vert;
        public float dudx;
        public float dvdy;
        public float width;

    }
}
