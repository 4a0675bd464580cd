using System;
using System.Text;
using System.IO;

namespace Generic.Util
{
	// Buffer util for compatibility between vb6 and c++ etc..
	public class CBuffer
	{
		// Convert base64 string data to byte array data.
		public static byte[] Base64StringToBytes(string data)
		{
			return Convert.FromBase64String(data);
		}
		
		// Convert to base64 string data.
		public static string BytesToBase64String(byte[] buffer)
		{
			return Convert.ToBase64String(buffer);
		}

		// Convert base64 string data to UTF-8 string.
		public static string Base64StringToUTF8String(string data)
		{
			return BytesToUTF8String(Base64StringToBytes(data));
		}

		// Convert UTF-8 string to base64 string data.
		public static string UTF8ToBase64(string data)
		{
			return BytesToBase64String(Encoding.UTF8.GetBytes(data));
		}

		// Convert UTF-8 byte array to string.
		public static string BytesToUTF8String(byte[] buffer)
		{
			if( buffer == null ){
				return "";
			}
			return Encoding.UTF8.GetString(buffer);
		}

		// Convert base64 string data to memory stream.
		public static MemoryStream Base64StringToStream(string data)
		{
			return new MemoryStream(Base64StringToBytes(data));
		}

		// Convert stream to byte array	
		public static bool StreamToBuffer(Stream stream, out byte[] outBuffer)
		{
			outBuffer = null;
			if( stream == null ){
				return false;
			}
			try{
				int size = (int)stream.Length;
				byte[] buffer = new byte[size];
				stream.Position = 0;
				for( int n, read = 0; read < size; read += n ){
					if( (n = stream.Read(buffer, read, size - read)) <= 0 ){
						return false;
					}
				}
				outBuffer = buffer;
				return true;
			}
			catch( Exception e ){
				string msg = e.Message;
				return false;
			}
		}
		
		// Get encoding: language support
		public static Encoding GetEncoding()
		{
			return Encoding.Unicode;
		}

		// Buffer to string
		public static string BufferToString(byte[] buffer)
		{
			if( buffer == null ){
				return "";
			}
			return GetEncoding().GetString(buffer);
		}
		
		// String to buffer
		public static byte[] StringToBuffer(string data)
		{
			return GetEncoding().GetBytes(data);
		}
		
		// Convert unicode string to ascii buffer	
		public static byte[] UnicodeStringToAsciiBytes(string unicodeString)
		{
			byte[] unicodeBytes = GetEncoding().GetBytes(unicodeString);
			int numUnicodeChars = unicodeBytes.Length/2;
			byte[] asciiBytes = new byte[numUnicodeChars];
			for( int i = 0; i < numUnicodeChars; ++i ){
				asciiBytes[i] = unicodeBytes[i*2];
			}
			return asciiBytes;
		}
		
		// Convert ascii buffer to unicode buffer	
		public static byte[] AsciiBytesToUnicodeBytes(byte[] asciiBytes)
		{
			int numBytes = asciiBytes.Length;
			byte[] unicodeBytes = new byte[2*numBytes];
			for( int i = 0; i < numBytes; ++i ){
				unicodeBytes[i*2] = asciiBytes[i];
				unicodeBytes[i*2+1] = 0;
			}
			return unicodeBytes;
		}
		
		// Convert unicode bytes to unicode string
		public static string UnicodeBytesToUnicodeString(byte[] bytes)
		{
			if( bytes == null ){
				return "";
			}
			return GetEncoding().GetString(bytes);
		}
		
		// Convert ascii bytes to unicode string
		public static string AsciiBytesToUnicodeString(byte[] bytes)
		{
			return UnicodeBytesToUnicodeString(AsciiBytesToUnicodeBytes(bytes));
		}
		
		// Copy buffer
		public static byte[] CopyBuffer(byte[] buffer, long position, long bytecount)
		{
			byte[] clipBytes = new byte[bytecount];
			
			MemoryStream ms = new MemoryStream(buffer);
			ms.Position = position;
			
			ms.Read(clipBytes, 0, (int)bytecount);
			
			ms.Close();
			
			return clipBytes;
		}
	}
}
