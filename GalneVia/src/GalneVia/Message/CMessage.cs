/*
 * Relays drawing notifications: a renderer calls the Fire methods around each page and before each
 * object, and subscribers hear them through the three events. Only the drawing of an object can be
 * vetoed, through a cancel flag that its handlers share.
 */
using System;
using System.Drawing;

namespace GalneVia.Message
{
    /// <summary>
    /// Summary description for CMessage.
    /// </summary>
    public class CMessage
    {
        public delegate void DrawPageBeginEvent(Graphics g, int pageIndex, bool print);
        public delegate void DrawPageEndEvent(Graphics g, int pageIndex, bool print);
        public delegate void DrawObjectBeginEvent(Graphics g, int objectIndex, Object obj, bool print, ref bool cancel);

        public event DrawPageBeginEvent DrawPageBegin;
        public event DrawPageEndEvent DrawPageEnd;
        public event DrawObjectBeginEvent DrawObjectBegin;

        public CMessage()
        {
        }
        public void FireDrawPageBegin(Graphics g, int pageIndex, bool print)
        {
            if (DrawPageBegin != null) DrawPageBegin(g, pageIndex, print);
        }

        public void FireDrawPageEnd(Graphics g, int pageIndex, bool print)
        {
            if (DrawPageEnd != null) DrawPageEnd(g, pageIndex, print);
        }

        /// <summary>
        /// Returns false when nothing is subscribed. With several handlers, the same ref flag
        /// passes through each in turn, so the value the last handler leaves is returned.
        /// </summary>
        public bool FireDrawObjectBegin(Graphics g, int objectIndex, Object obj, bool print)
        {
            if (DrawObjectBegin != null)
            {
                bool cancel = false;

                DrawObjectBegin(g, objectIndex, obj, print, ref cancel);
                return cancel;
            }
            return false;
        }
    }//end of class
}//end of namespace
