using System.Collections.Specialized;
using System.Text;
using System.IO;

namespace GalneVia.Util
{
	internal class IO
	{
		public const string CRLF = "\r\n";
		//============================================================
		public IO()
		{
		}

		//============================================================
		//-- write each member of string collection into a file
		//============================================================
		public bool WriteText(string filename, StringCollection v)
		{
			if (File.Exists(filename))
				File.Delete(filename) ;
			using (StreamWriter sw = File.CreateText(filename))
				for (int i=0; i < v.Count; i++)
					sw.WriteLine(v[i]) ;
			return true;
		}

		//============================================================
		//-- given a string that contains tokens to be written to a file
		//-- the tokens and their meaning is known by the caller
		//============================================================
		public bool WriteText(string filename, string data)
		{
			if (File.Exists(filename))
				File.Delete(filename) ;
			using (StreamWriter sw = File.CreateText(filename))
				sw.WriteLine(data) ;
			return true;
		}

		//============================================================
		//-- read from a file into a string collection
		//============================================================
		public bool ReadText(string filename, StringCollection v)
		{
			//---------------------
			if (!File.Exists(filename)) return false;
			//---------------------
			StreamReader sr = File.OpenText(filename) ;
			return ReadText(sr, v) ;
		}

		//============================================================
		//-- read from a buffer into a string collection
		//============================================================
		public bool ReadText(byte[] buffer, StringCollection v)
		{
			StreamReader sr = new StreamReader(new MemoryStream(buffer), Encoding.Unicode);
			return ReadText(sr, v) ;
		}

		//============================================================
		//-- helper function
		//============================================================
		private bool ReadText(StreamReader r, StringCollection v)
		{
			while(r.Peek() != -1)
				v.Add(r.ReadLine()) ;
			r.Close() ;
			return true;
		}
	}
}
