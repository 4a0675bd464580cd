/*
 * Holds only constants: delimiter strings, section and key names, property names for objects and
 * pages, numeric defaults paired with some of those names, integer codes for a few choice
 * properties, and tag names. Nothing here runs. The values matter only as the exact strings and
 * numbers that other code compares against, so changing one changes what is read or written.
 */
namespace GalneVia.Doc
{
    class CC
    {
        /// <summary>
        /// Single-character delimiters, each a different character; changing one changes the format
        /// of any text that is built or split with it.
        /// </summary>
        public const string SEP_PROP = ";";
        public const string SEP_VALUE = "=";        
        public const string SEP_FONT = ".";
        public const string SEP_POINTARRAY = ",";
        public const string SEP_SUBOBJECT = "|";
        public const string SEP_FORMAT = "&";
        
        public const string OBJECTNAME_PREFIX = "object";
        
        /// <summary>
        /// Section, key and name identifiers, each a short lower-case prefix followed by a word.
        /// </summary>
        public const string NAM_OBJECT = "namObject";
        public const string SEC_DATA = "secData";
        public const string SEC_PROP = "secProp";
        public const string SEC_OBJECT = "secProp";
        public const string SEC_RENDER = "secRender";
        public const string SEC_SUBOBJECT = "secSubObject";
        public const string SEC_DATATYPE = "secDataType";
        public const string SEC_SCOPE = "secScope";
        public const string KEY_OBJECT = "keyObject";
        public const string KEY_FONT = "keyFont";
        public const string KEY_BRUSH = "keyBrush";

        /// <summary>
        /// Property names, each string spelled exactly as its constant.
        /// </summary>
        public const string Font = "Font";
        public const string Pen = "Pen";
        public const string Brush = "Brush";
        public const string PointArray = "PointArray";
        public const string PolygonPointArray = "PolygonPointArray";
        public const string ArrowPointArrayStart = "ArrowPointArrayStart";
        public const string ArrowPointArrayEnd = "ArrowPointArrayEnd";                       
        public const string TextLineList = "TextLineList";        
        public const string TextLinetypeList = "TextLinetypeList";           
        public const string SubTextLineList = "SubTextLineList";
        public const string CellList = "CellList";                
        public const string RowList = "RowList";
        
        /// <summary>
        /// Image and Buffer share their strings with other constants; KEY_Buffer below is also
        /// "Buffer".
        /// </summary>
        public const string Image = "Image";
        public const string Buffer = "Buffer";

        /// <summary>
        /// Command and page-level attribute names, each string spelled as its constant.
        /// </summary>
        public const string SetPageAttrib = "SetPageAttrib";
        public const string StorePage = "StorePage";
        public const string AddObject = "AddObject";
        public const string Layer = "Layer";
        public const string Excluded = "Excluded";
        public const string FileName = "FileName";
        public const string Url = "Url";
        public const string Transparent = "Transparent";

        /// <summary>
        /// The string keys HorzCells and VertCells pair with the integer defaults HORZCELLS and
        /// VERTCELLS just below, which are both 1.
        /// </summary>
        public const string HorzCells = "HorzCells"; 
        public const string VertCells = "VertCells";
        
        public const int HORZCELLS = 1;
        public const int VERTCELLS = 1;

        /// <summary>
        /// StartAngle and SweepAngle pair with the defaults STARTANGLE and SWEEPANGLE, which are
        /// both 0.
        /// </summary>
        public const string StartAngle = "StartAngle";
        public const string SweepAngle = "SweepAngle";

        public const double STARTANGLE = 0;
        public const double SWEEPANGLE = 0;

        public const string PageBorder = "PageBorder";
        public const string RefX1 = "RefX1";
        public const string RefY1 = "RefY1";
        public const string ObjX1 = "ObjX1";
        public const string ObjY1 = "ObjY1";

        /// <summary>
        /// SubType takes one of two codes: 0 for SUBTYPE_POLYGON and 1 for SUBTYPE_POLYLINE.
        /// </summary>
        public const string SubType = "SubType";
        public const int SUBTYPE_POLYGON = 0;
        public const int SUBTYPE_POLYLINE = 1;
        
        /// <summary>
        /// TransformType takes one of four codes, from 0 to 3, in the order listed.
        /// </summary>
        public const string TransformType = "TransformType";
        public const int TRANSFORM_TARGETRECT = 0;
        public const int TRANSFORM_ORIGINAL = 1;
        public const int TRANSFORM_ROTATION = 2;
        public const int TRANSFORM_LINETOLINE = 3;

        /// <summary>
        /// ArrowType takes 0 for the end, 1 for the start and 2 for both.
        /// </summary>
        public const string ArrowType = "ArrowType";
        public const int ARROWTYPE_END = 0;
        public const int ARROWTYPE_START = 1;
        public const int ARROWTYPE_BOTH = 2;

        /// <summary>
        /// HeadWidth and HeadLength pair with the defaults 3.125 and 6.25, so by default the head
        /// is twice as long as it is wide.
        /// </summary>
        public const string HeadWidth = "HeadWidth";
        public const string HeadLength = "HeadLength";
        public const double ARROW_HEADWIDTH = 3.125;
        public const double ARROW_HEADLENGTH = 6.25;

        /// <summary>
        /// General page and drawing attribute names, each string spelled as its constant.
        /// </summary>
        public const string Unit = "Unit";
        public const string Tag = "Tag";
        public const string PixelMode = "PixelMode";
        public const string PageName = "PageName";
        public const string PageHeight = "PageHeight";
        public const string PageWidth = "PageWidth";        
        public const string Orientation = "Orientation";
        public const string MarginLeft = "MarginLeft";
        public const string MarginRight = "MarginRight";
        public const string MarginTop = "MarginTop";
        public const string MarginBottom = "MarginBottom";
        public const string ScaleX = "ScaleX";
        public const string ScaleY = "ScaleY";
        public const string TranslationX = "TranslationX";
        public const string TranslationY = "TranslationY";
        public const string PageClip = "PageClip";
        public const string PenColor = "PenColor";
        public const string PenWidth = "PenWidth";
        public const string PenStyle = "PenStyle";
        public const string PenOn = "PenOn";
        public const string FillColor = "FillColor";
        public const string FillStyle = "FillStyle";
        public const string FillOn = "FillOn";
        public const string Name = "Name";
        public const string BorderOn = "BorderOn";
        public const string Rotation = "Rotation";

        /// <summary>
        /// Object-level margin names. They are separate strings from the page margins MarginLeft to
        /// MarginBottom above.
        /// </summary>
        public const string ObjectMarginLeft = "ObjectMarginLeft";
        public const string ObjectMarginRight = "ObjectMarginRight";
        public const string ObjectMarginTop = "ObjectMarginTop";
        public const string ObjectMarginBottom = "ObjectMarginBottom";
        
        /// <summary>
        /// KeepAspectRatio and the per-object scale names; the defaults OBJECTSCALEX and
        /// OBJECTSCALEY are both 1.
        /// </summary>
        public const string KeepAspectRatio = "KeepAspectRatio";
        public const string ObjectScaleX = "ObjectScaleX";
        public const string ObjectScaleY = "ObjectScaleY";
        public const double OBJECTSCALEX = 1;
        public const double OBJECTSCALEY = 1;        
        public const string TextColor = "TextColor";
        public const string Align = "Align";        
        public const string LineSpace = "LineSpace";
        public const string PageAdvance = "PageAdvance";
        public const string PageCount = "PageCount";
        public const string EndY = "EndY";

        /// <summary>
        /// Table attribute names.
        /// </summary>
        public const string TableSepCol = "TableSepCol";
        public const string TableSepRow = "TableSepRow";
        public const string TableFormat = "TableFormat";
        public const string TableAttribute = "TableAttribute";

        /// <summary>
        /// Font attribute names.
        /// </summary>
        public const string FontName = "FontName";
        public const string FontSize = "FontSize";
        public const string FontBold = "FontBold";
        public const string FontItalic = "FontItalic";
        public const string FontRegular = "FontRegular";
        public const string FontStrikeout = "FontStrikeout";
        public const string FontUnderline = "FontUnderline";

        public const string PageIndex = "PageIndex";
        public const string PageAttrib = "PageAttrib";

        /// <summary>
        /// Some of these share their strings with earlier constants: KEY_Name equals Name,
        /// KEY_FileName equals FileName and KEY_Buffer equals Buffer. Either constant therefore
        /// matches the same text.
        /// </summary>
        public const string KEY_boundary = "boundary";
        public const string KEY_Name = "Name";
        public const string KEY_FileName = "FileName";
        public const string KEY_FileSize = "FileSize";
        public const string KEY_Page = "Page";
        public const string KEY_Buffer = "Buffer";
        public const string KEY_BufferSize = "BufferSize";
        public const string KEY_Type = "Type";        

        /// <summary>
        /// Tag names. TAG_FILE ends with an underscore, so text is meant to follow it.
        /// </summary>
        public const string TAG_DOC = "av_doc";
        public const string TAG_SCRIPT = "av_script";
        public const string TAG_FILE_COUNT = "av_file_count";
        public const string TAG_FILES = "av_files";
        public const string TAG_FILE = "file_";
    }
}
