/*
 * Turns a document into base64 text and hands it out in chunks of at most one million characters.
 * GetDoc encodes the bytes, keeps the chunk list in a static field, and returns the first chunk
 * with the chunk count. GetChunk then serves chunks by index from that same list. GetDoc must
 * therefore run before GetChunk, and each GetDoc call replaces the previous document.
 */
using System.Collections.Generic;

using Generic.Util;

namespace App
{
    class CommandStore
    {
        const int MAX_CHUNK = 1000000;

        static List<string> m_docStore = null;

        public static bool GetDoc(byte[] buffer, out string outData, out int outChunkCount)
        {
            outData = "";
            outChunkCount = 0;

            string base64 = CBuffer.BytesToBase64String(buffer);

            m_docStore = _Split(base64, MAX_CHUNK);
            // An empty buffer produces an empty list, so outData is "" and the count is 0.
            outData = m_docStore.Count > 0 ? m_docStore[0] : "";
            outChunkCount = m_docStore.Count;

            return true;
        }

        public static bool GetChunk(int index, out string outData)
        {
            outData = "";
            if (m_docStore == null)
            {
                return false;
            }

            int limit = m_docStore.Count - 1;
            // Indexes past the last chunk return false with outData empty.
            if (index > limit)
            {
                return false;
            }

            outData = m_docStore[index];

            return true;
        }

        static List<string> _Split(string text, int chunkSize)
        {
            List<string> list = new List<string>();
            // A 2,500,000-character string gives chunks starting at 0, 1,000,000 and 2,000,000;
            // the last chunk takes the 500,000-character remainder.
            for (int j = 0; j < text.Length; j += chunkSize)
            {
                if (j + chunkSize < text.Length)
                    list.Add(text.Substring(j, chunkSize));
                else
                    list.Add(text.Substring(j));
            }

            return list;
        }

    }
}
