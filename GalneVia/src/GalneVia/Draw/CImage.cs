/*
 * Loads, caches and draws picture objects. An object counts as a metafile when its Data text
 * contains .emf or .wmf; otherwise it is loaded as a Bitmap. The image bytes come from an
 * in-memory Buffer property when present. Otherwise they come from the FileName attribute in Data,
 * tried as given and then in the folder of the document's own FileName. The loaded image, with an
 * optional transparent color applied to bitmaps, is cached under the Image in-memory property,
 * which DrawImage and UpdateObject read through GetObjectImage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Generic.Util;
using SelvaNex.AceView;
using GalneVia.Doc;
using GalneVia.Util;

namespace GalneVia.Draw
{
    class CImage
    {
        private Document m_document;

        public CImage(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Metafiles go through CMetafile, which replays their records into the target rectangle;
        /// other images are stretched into X, Y, W and H. A missing image draws nothing.
        /// </summary>
        public void DrawImage(Graphics g, CObject obj, int device)
        {
            float x = (float)obj.X;
            float y = (float)obj.Y;
            float w = (float)obj.W;
            float h = (float)obj.H;

            if (IsMetafile(obj))
            {
                Metafile img = (Metafile)GetObjectImage(obj);
                if (img != null)
                {                    
                    CMetafile.Draw(g, img, x, y, w, h);                  
                }
            }
            else
            {
                Image img = (Image)GetObjectImage(obj);
                if (img != null)
                {
                    g.DrawImage(img, x, y, w, h);
                }
            }
        }        

        /// <summary>
        /// Reloads the image and reapplies its transparency in the cache, for example after the
        /// source or the Transparent property changes.
        /// </summary>
        public void UpdateObjectProperties(CObject obj)
        {
            UpdateObjectImage(obj);
        }

        /// <summary>
        /// When KeepAspectRatio is on, keeps the width and sets the height from the image's
        /// proportions. Example: a 400 by 300 image in an object 200 wide gets a height of
        /// 300*(200/400) = 150.
        /// </summary>
        public void UpdateObject(CObject obj)
        {
            bool keepAspectRatio = CDrawProperty.GetObjPropertyBoolean(obj, DocUtil.KeepAspectRatio,
                m_document.OP.KeepAspectRatio);

            if (!keepAspectRatio)
                return;

            double imageWidth;
            double imageHeight;
            if (IsMetafile(obj))
            {
                Metafile img = (Metafile)GetObjectImage(obj);
                if (img == null)
                    return;

                imageWidth = img.Width;
                imageHeight = img.Height;
            }
            else
            {
                Image img = (Image)GetObjectImage(obj);   
                if (img == null)
                    return;

                imageWidth = img.Width;
                imageHeight = img.Height;
            }

            double x = obj.X;
            double y = obj.Y;
            double objectWidth = obj.W;
            double objectHeight = obj.H;

            objectHeight = imageHeight*(objectWidth/imageWidth);
            obj.W = objectWidth;
            obj.H = objectHeight;
        }

        /// <summary>
        /// Loads the image on first use and returns the cached one afterwards. The cast to Image
        /// also holds for metafiles, since Metafile derives from Image.
        /// </summary>
        private object GetObjectImage(CObject obj)
        {
            if (!obj.MemPropertyExists(DocUtil.Image))
                return UpdateObjectImage(obj);            

            return (Image)obj.GetMemProperty(DocUtil.Image);
        }

        private object UpdateObjectImage(CObject obj)
        {
            object image = GetImage(obj);

            // Transparency applies only to bitmaps; metafiles are cached as loaded.
            if (obj.PropertyExists(DocUtil.Transparent) && (!IsMetafile(obj)))
            {
                string transparent = (string)obj.GetProperty(DocUtil.Transparent);
                Image curImage = (Image)image;
                curImage = SetTransparent(curImage, transparent);
                image = curImage;
            }

            obj.SetMemProperty(DocUtil.Image, image);
            return image;
        }
        
        /// <summary>
        /// A Transparent value containing "RGB" names the color to make transparent. Otherwise, a
        /// value that CString.ToBool reads as true takes the color of the top-left pixel. Anything
        /// else leaves Color.Empty, and the bitmap is returned unchanged.
        /// </summary>
        private Image SetTransparent(Image image, string transparent)
        {                        
            Bitmap bitmap = (Bitmap)image;
            
            Color transColor = Color.Empty;
            if (CString.Contain(transparent, "RGB"))
                transColor = CDrawProperty.RGBStringToColor(transparent);            
            else if (CString.ToBool(transparent))
                transColor = CBitmap.GetPixel(bitmap, 0, 0);
            
            if (transColor == Color.Empty)
                return bitmap;

            return CBitmap.MakeTransparentBitmap(bitmap, transColor);
        }

        private object GetImage(CObject obj)
        {
            if (IsMetafile(obj))
                return GetImageMetafile(obj);
            
            return GetImageBitmap(obj);
        }

        private Image GetImageBitmap(CObject obj)
        {
            //this is for saved document           
            if (obj.MemPropertyExists(DocUtil.Buffer))
                return new Bitmap(new MemoryStream((byte[])obj.GetMemProperty(DocUtil.Buffer)));

            //this is for the cad drawing
            string fileName = CStringUtil.GetAttribValue(obj.Data, DocUtil.FileName);
            // A FileName that exists as given, whether absolute or relative to the working
            // directory, is used first.
            if (File.Exists(fileName))
                return new Bitmap(fileName);            
            
            // Otherwise the name is joined to the folder part of the document's FileName, after
            // forward slashes are turned into backslashes. If neither path exists, the result is
            // null.
            fileName = CString.RevGetPartBefore(CString.ReplaceString((string)m_document.GetProperty(DocUtil.FileName), "/", "\\"), "\\") + "\\" + fileName;
            if (File.Exists(fileName))
                return new Bitmap(fileName);            

            return null;            
        }

        /// <summary>
        /// Lower-cases Data and looks for either extension anywhere in it, so "Logo.EMF" counts as
        /// a metafile.
        /// </summary>
        public bool IsMetafile(CObject obj)
        {
            string ext = obj.Data.ToLower();
            return CString.Contain(ext, ".emf") || CString.Contain(ext, ".wmf");
        }

        /// <summary>
        /// Uses the same lookup order as GetImageBitmap: the buffer, then the path as given, then
        /// the document's folder.
        /// </summary>
        private Metafile GetImageMetafile(CObject obj)
        {
            //this is for saved document
            if (obj.MemPropertyExists(DocUtil.Buffer))
                return new Metafile(new MemoryStream((byte[])obj.GetMemProperty(DocUtil.Buffer)));


            //this is for the cad drawing
            string fileName = CStringUtil.GetAttribValue(obj.Data, DocUtil.FileName);
            if (File.Exists(fileName))
                return new Metafile(fileName);            

            fileName = CString.RevGetPartBefore(CString.ReplaceString((string)m_document.GetProperty(DocUtil.FileName), "/", "\\"), "\\") + "\\" + fileName;

            if (File.Exists(fileName))
                return new Metafile(fileName);

            return null;
        }
    }
}
