using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Structure which holds information about individual characters such as geometry and appearance.
    /// Characters are connected to each other in a linked list fashion.
    /// </summary>
    public struct TMPro_CharacterInfo
    {
        /// <summary>
        /// The unicode value represented by this character / glyph.
        /// </summary>
        public char character;


        /// <summary>
        /// Line number of the character on the given layout elements.
        /// </summary>
        public short lineNumber;


        /// <summary>
        /// Character index which does not include rich text tags.This is as per the source text.
        /// </summary>
        public short charNumber;


        /// <summary>
        /// Index path for this character in the text object.
        /// </summary>
        public short index;


        /// <summary>
        /// Index of the vertices information.
        /// </summary>
        public short vertexIndex;


        /// <summary>
        /// 3D position of the bottom left corner of the character based on the first font asset the character is read from.
        /// </summary>
        public Vector3 bottomLeft;


        /// <summary>
        /// 3D position of the top right corner of the character based on the first font asset the character is read from.
        /// </summary>
        public Vector3 topRight;


        /// <summary>
        /// The top of the line this character belongs to taking into consideration components Ruby and also over-bounding character such as Q, Ç, etc.
        /// </summary>
        public float topLine;


        /// <summary>
        /// The baseline of the line this character belongs to this is different than the baseline value provided by the font asset.
        /// </summary>
        public float baseLine;


        /// <summary>
        /// The bottom of the line this character belongs to taking into consideration components such as Ruby.
        /// </summary>
        public float bottomLine;


        /// <summary>
        /// Normalizes Aspect of the character.
        /// </summary>
        public float aspectRatio;


        /// <summary>
        /// Font scale required to render this character.
        /// </summary>
        public float scale;


        /// <summary>
        /// Color of the character.
        /// </summary>
        public Color32 color;


        /// <summary>
        /// Style of the character as per the enumeration.
        /// </summary>
        public FontStyles style;


        /// <summary>
        /// Indicates if the text is visible.
        /// </summary>
        public bool isVisible;

    }


    /// <summary>
    /// Structure which holds vertex information.
    /// </summary>
    public struct TMPro_MeshInfo
    {
        /// <summary>
        /// Array containing vertex position information.
        /// </summary>
        public Vector3[] vertices;


        /// <summary>
        /// Array containing vertex UV information.
        /// </summary>
        public Vector2[] uv0s;


        /// <summary>
        /// Array containing vertex UV2 information.
        /// </summary>
        public Vector2[] uv2s;


        /// <summary>
        /// Array containing vertex color information.
        /// </summary>
        public Color32[] vertexColors;


        /// <summary>
        /// Array containing vertex normal information.
        /// </summary>
        public Vector3[] normals;


        /// <summary>
        /// Array containing vertex tangent information.
        /// </summary>
        public Vector4[] tangents;

    }


    /// <summary>
    /// Structure which holds metric information about the text object.
    /// </summary>
    [System.Serializable]
    public struct TMPro_TextMetrics
    {
        /// <summary>
        /// As a struct, a default value has every count at zero and a zero-size textRect. An unset
        /// metrics value therefore looks the same as one describing no text.
        /// </summary>
        public int characterCount;
        public int wordCount;
        public int spaceCount;
        public int lineCount;
        /// <summary>
        /// Rect is a value type, so copying these metrics copies the rectangle and does not share
        /// it.
        /// </summary>
        public Rect textRect;
    }
}
