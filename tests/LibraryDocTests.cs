/*
 * Exercises the document library on its own, without the app: two internal attribute readers
 * reached through reflection, renaming objects, a keyed collection, reading a stream, and cloning
 * page settings.
 */
using System;
using System.Drawing;
using System.IO;
using SelvaNex.AceView;
using Xunit;

namespace Tests
{
	public class LibraryDocTests
	{
		// The library's attribute readers are internal; "Color" must not be read out of "FillColor".
		[Fact]
		public void AttributeLookupsMatchTheWholeName()
		{
			Type util = typeof(Document).Assembly.GetType("GalneVia.Util.CStringUtil");
			Type str = typeof(Document).Assembly.GetType("Generic.Util.CString");
			// Each reader is a static method that takes the attribute string and a key. The
			// expected array lists Color and then FillColor for each reader, so Color must return
			// the blue value even though FillColor comes first in the string.
			Func<Type, string, string, object> get = (t, m, key) => t.GetMethod(m, new[] { typeof(string), typeof(string) })
				.Invoke(null, new object[] { "FillColor=RGB(255,0,0); Color=RGB(0,0,255)", key });
			Assert.Equal(new object[] { "RGB(0,0,255)", "RGB(255,0,0)", "RGB(0,0,255)", "RGB(255,0,0)" },
				new[] { get(util, "GetAttribValue", "Color"), get(util, "GetAttribValue", "FillColor"),
					get(str, "GetKeyValue", "Color"), get(str, "GetKeyValue", "FillColor") });
		}

		[Fact]
		public void CollectionsAndBuffersKeepTheirData()
		{
			Document doc = new Document();
			doc.AddObject("a", (int)CObject.Types.Rectangle, 0, 0, 10, 10, "", "", "");
			doc.AddObject("b", (int)CObject.Types.Rectangle, 20, 0, 10, 10, "", "", "");
			// Renaming "a" to "b", a name already in use, must leave both names unchanged.
			doc.SetObjectName("a", "b");
			Assert.Equal(new[] { "a", "b" }, new[] { doc.GetObjectName(0), doc.GetObjectName(1) });
			Assert.NotNull(doc.GetObject("a"));

			Generic.Util.CCollection c = new Generic.Util.CCollection();
			c.Add("a", 1);
			c.Add("b", 2);
			// Inserting a key that already exists changes nothing, so the dump still shows a and
			// then b.
			c.Insert("b", 3, 0);
			Assert.Equal("a=1;b=2", c.GetDump());

			MemoryStream ms = new MemoryStream();
			ms.Write(new byte[] { 1, 2, 3 }, 0, 3);
			byte[] read;
			// After the write the stream's position is 3, yet all three bytes come back, so the
			// read starts from the beginning of the stream.
			Assert.True(Generic.Util.CBuffer.StreamToBuffer(ms, out read));
			Assert.Equal(new byte[] { 1, 2, 3 }, read);
		}

		[Fact]
		public void ACloneKeepsTheDocumentSettings()
		{
			Document doc = new Document();
			doc.PageWidth = 1100;
			doc.MarginLeft = 20;
			doc.FillColor = Color.Red;
			doc.FontSize = 20;
			Document copy = doc.Clone();
			// The values are compared as boxed objects, so the expected numbers are written as
			// doubles to equal the boxed property values.
			Assert.Equal(new object[] { 1100.0, 20.0, Color.Red, 20.0 }, new object[] { copy.PageWidth, copy.MarginLeft, copy.FillColor, copy.FontSize });
		}
	}
}
