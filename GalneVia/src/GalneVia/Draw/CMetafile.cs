/*
 * Draws a Metafile into a rectangle by enumerating its records and replaying each one with
 * PlayRecord. The callback reaches the metafile through a static field that Draw sets, so that
 * field must be assigned before enumeration starts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;


namespace GalneVia.Draw
{
    class CMetafile
    {
        private static Metafile m_metafile;
        private static Graphics.EnumerateMetafileProc metafileDelegate;

        public static void Draw(Graphics g, Metafile mf, float x, float y, float w, float h)
        {
            m_metafile = mf;
            RectangleF destRect = new RectangleF(x, y, w, h);            
            // Storing the delegate in a field keeps a reference to it while GDI+ calls back.
            metafileDelegate = new Graphics.EnumerateMetafileProc(MetafileCallback);
            g.EnumerateMetafile(m_metafile, destRect, metafileDelegate);
        }
        
        private static bool MetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data,
            PlayRecordCallback callbackData)
        {
            byte[] dataArray = null;
            // A record with no data passes a null array to PlayRecord.
            if (data != IntPtr.Zero)
            {
                // Copy the unmanaged record to a managed byte buffer 
                // that can be used by PlayRecord.
                dataArray = new byte[dataSize];
                System.Runtime.InteropServices.Marshal.Copy(data, dataArray, 0, dataSize);
            }

            // Play the record.
            m_metafile.PlayRecord(recordType, flags, dataSize, dataArray);

            // Returning true continues the enumeration with the next record.
            return true;
        }
    }
}
