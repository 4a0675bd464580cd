/*
 * Tests the utility layer below the app: PDF form generation, building a PDF from images, CSV and
 * tab rows, key-value and JSON readers, file copy, saving to a locked file, the report writer and
 * the registry helper. PDF output is read back with PdfSharp, and page text is recovered by
 * decoding glyph codes through the fonts' maps.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Generic.Util;
using Generic.Util.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
	public class UtilityTests
	{
		/// <summary>
		/// Builds one record from the given field strings, in the order given.
		/// </summary>
		static CArray Rec(params string[] values)
		{
			CArray a = new CArray();
			foreach (string v in values) a.Push(v);
			return a;
		}

		// Text of each Tj on the page, decoded through the fonts' ToUnicode maps.
		static List<string> PageLines(PdfPage page)
		{
			// Each range entry <from><to><start> maps the glyph codes from..to onto consecutive
			// characters; for example, <0003><0005><0041> maps 3, 4 and 5 to A, B and C.
			Dictionary<int, char> map = new Dictionary<int, char>();
			PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
			foreach (string key in fonts.Elements.Keys)
			{
				PdfDictionary toUnicode = fonts.Elements.GetDictionary(key).Elements.GetDictionary("/ToUnicode");
				string cmap = Encoding.ASCII.GetString(toUnicode.Stream.UnfilteredValue);
				foreach (Match m in Regex.Matches(cmap, "<(\\w+)><(\\w+)><(\\w+)>"))
				{
					int from = System.Convert.ToInt32(m.Groups[1].Value, 16), to = System.Convert.ToInt32(m.Groups[2].Value, 16);
					for (int g = from; g <= to; g++) map[g] = (char)(System.Convert.ToInt32(m.Groups[3].Value, 16) + g - from);
				}
			}
			List<string> lines = new List<string>();
			foreach (PdfSharp.Pdf.Content.Objects.CObject o in ContentReader.ReadContent(page))
			{
				PdfSharp.Pdf.Content.Objects.COperator op = o as PdfSharp.Pdf.Content.Objects.COperator;
				if (op == null || op.OpCode.Name != "Tj") continue;
				string glyphs = ((PdfSharp.Pdf.Content.Objects.CString)op.Operands[0]).Value;
				StringBuilder sb = new StringBuilder();
				// Tj strings hold two bytes per glyph with the high byte first, so bytes 0 and 3
				// give code 3; a trailing odd byte is skipped.
				for (int i = 0; i + 1 < glyphs.Length; i += 2) sb.Append(map[glyphs[i] * 256 + glyphs[i + 1]]);
				lines.Add(sb.ToString());
			}
			return lines;
		}

		[Fact]
		public void GeneratePdfFormWritesTextOnOneLineAndWrapsNote()
		{
			PdfDocument form = new PdfDocument();
			form.AddPage();
			MemoryStream ms = new MemoryStream();
			form.Save(ms, false);

			// The placeholders {0} to {3} are filled with Replace, because the JSON's own braces
			// would make string.Format fail.
			string item = "{\"id\":\"{0}\",\"type\":\"{1}\",\"x\":0.1,\"y\":{2},\"width\":0.3,\"height\":0.1,\"name\":\"{0}\",\"fieldType\":\"{3}\",\"hint\":\"\",\"font-family\":\"Arial\",\"font-size\":13.889,\"font-weight\":\"normal\",\"font-style\":\"normal\",\"fontSize\":10}";
			string page = "[" + item.Replace("{0}", "name").Replace("{1}", "labelstring").Replace("{2}", "0.1").Replace("{3}", "text")
				+ "," + item.Replace("{0}", "memo").Replace("{1}", "labeltext").Replace("{2}", "0.3").Replace("{3}", "note") + "]";
			string doc = "<doc><inch>100</inch><pageSize>{\"width\":850,\"height\":1100}</pageSize><pages><page_0>" + page + "</page_0></pages></doc>";
			CArray records = new CArray();
			// The name holds a comma, quotes and a CRLF; the note holds a CRLF and a sentence too
			// long for one line.
			records.Push(Rec("Smith, \"Jo\"\r\nJr", "first line\r\none two three four five six seven eight nine ten eleven twelve"));
			string content = "<csv>" + CCsv.Stringify(records) + "</csv><designDoc><design><filler_design>" + doc + "</filler_design></design></designDoc>";

			byte[] output;
			Assert.True(api.pdfform.Control.GeneratePdfForm(content, ms.ToArray(), out output));

			List<string> lines = PageLines(PdfReader.Open(new MemoryStream(output), PdfDocumentOpenMode.Import).Pages[0]);
			// The text field joins its lines with a space onto one line, while the note keeps its
			// line break and wraps the rest.
			Assert.Equal("Smith, \"Jo\" Jr", lines[0]);
			Assert.Equal("first line", lines[1]);
			Assert.True(lines.Count > 3);
			// Wrapping breaks only between words, so joining the wrapped lines with spaces gives
			// back the sentence.
			Assert.Equal("one two three four five six seven eight nine ten eleven twelve", string.Join(" ", lines.GetRange(2, lines.Count - 2)));
		}

		[Fact]
		public void DonePdfMakesPagesAtFormWidth()
		{
			// An 85 by 110 image at a form width of 8.5 inches gives a page 8.5 × 72 = 612 points
			// wide and 612 × 110 / 85 = 792 points high.
			Bitmap bitmap = new Bitmap(85, 110);
			MemoryStream ms = new MemoryStream();
			bitmap.Save(ms, ImageFormat.Png);
			CCollection image = new CCollection();
			image.Add("Bitmap", bitmap);
			image.Add("Buffer", ms.ToArray());
			image.Add("Ext", "png");
			CArray images = new CArray();
			images.Push(image);
			CCollection filler = new CCollection();
			filler.Add("FormWidth", 8.5);
			filler.Add("FormImages", images);

			PdfDocument pdf = PdfReader.Open(new MemoryStream(App.Action.DonePdf.generatePdf(filler)), PdfDocumentOpenMode.Import);

			Assert.Equal(1, pdf.PageCount);
			Assert.Equal(612, pdf.Pages[0].Width.Point, 1);
			Assert.Equal(792, pdf.Pages[0].Height.Point, 1);
			// An XObject resource shows that the image is placed on the page.
			Assert.NotNull(pdf.Pages[0].Resources.Elements.GetDictionary("/XObject"));
		}

		[Fact]
		public void CsvAndTabRowsReadBackAsCallersSplitThem()
		{
			CArray records = new CArray();
			records.Push(Rec("plain", "a,b", "say \"hi\"", "l1\r\nl2"));
			records.Push(Rec("x", "", "y", "z"));
			// Fields holding a comma, a quote or a CRLF are quoted, with inner quotes doubled;
			// records are joined by CRLF, with none at the end.
			string first = "plain,\"a,b\",\"say \"\"hi\"\"\",\"l1\r\nl2\"";

			string csv = CCsv.Stringify(records);
			Assert.Equal(first + "\r\nx,,y,z", csv);

			// datatable_save ends the text with CRLF; fields keep their quotes, as FillerbookControl re-joins them
			CArray back = CCsv.Parse(csv + "\r\n");
			// The trailing CRLF yields no third record, and the empty field reads back as an empty
			// string.
			Assert.Equal(2, back.Length);
			Assert.Equal(first, ((CArray)back.Get(0)).Stringify(","));
			Assert.Equal("", ((CArray)back[1])[1]);

			// MainForm's clipboard export/import
			string row = Rec("a b", "", "c").Stringify("\t");
			Assert.Equal(new[] { "a b", "", "c" }, CString.Split(row, "\t"));
		}

		[Fact]
		public void KeyValuesJsonAndSheetsReadBackAsWritten()
		{
			// Key b is matched as a whole name, not inside ab.
			Assert.Equal("2", CString.GetKeyValue("ab=1;b=2", "b"));
			// A CSV holding a single line gives no sheets.
			Assert.Equal(0, api.util.CsvUtil.ToSheets("<csv>a</csv>").Count);

			// the value as a hint or a record field holds it, read back by CJson.Parse as Import and the report do
			string value = "say \"hi\"\r\nC:\\new";
			CCollection rec = new CCollection();
			rec.Add("hint", value);
			rec.Add("n", "5");
			Assert.Equal(value, CJson.Parse(CJson.Stringify(rec)).Item("hint"));
			Assert.Equal(value, CJson.Parse(api.util.RecordUtil.ToJsonRecord(rec)).Item("hint"));
			string steps;
			// toJsonRecord returns the members without braces, so the braces are added here.
			Assert.Equal(value, CJson.Parse("{" + api.util.Util.toJsonRecord(rec, "n", out steps) + "}").Item("hint"));
		}

		[Fact]
		public void FileCopyAndAppendKeepDataOrSayTheyFailed()
		{
			string dir = Path.Combine(AppHarness.Home, "copy");
			Directory.CreateDirectory(dir);
			string a = Path.Combine(dir, "a.txt");
			File.WriteAllText(a, "data");
			// Copying a file onto itself must keep its content.
			CIO.CopyFile(a, a);
			Assert.Equal("data", File.ReadAllText(a));

			string id = CBuffer.UTF8ToBase64("locked");
			string sheet = App.common.Control.GetTablePath(App.common.Control.DbType.Sheet, id);
			File.WriteAllText(sheet, "x\r\n");
			// The sheet is held open with no sharing, so the save cannot write it and must answer
			// <ok>0</ok>.
			using (new FileStream(sheet, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Assert.StartsWith("<ok>0</ok>", App.db.Control.SaveDataFiller("<sheetId>" + id + "</sheetId><csv>y\r\n</csv>"));
		}

		[Fact]
		public void ReportPagesTextAndFontsKeepTheirShape()
		{
			Zentafen.AceReport.AceReport report = new Zentafen.AceReport.AceReport();
			report.addPage(300);
			report.drawString(10, 10, "Top", "");
			Zentafen.AceReport.AceReport report2 = new Zentafen.AceReport.AceReport();
			report2.addPage(300);
			report2.drawText(10, 10, "Top", "");
			PdfPage page = PdfReader.Open(new MemoryStream(report.output()), PdfDocumentOpenMode.Import).Pages[0];
			PdfPage page2 = PdfReader.Open(new MemoryStream(report2.output()), PdfDocumentOpenMode.Import).Pages[0];
			Assert.Equal(792, page.Height.Point, 1);
			// A one-word drawString and drawText must produce identical page content. In the next
			// check, at width 10 Longword fills one line and ab a second, so the two-word height
			// is exactly twice the one-word height.
			Assert.Equal(Encoding.ASCII.GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue), Encoding.ASCII.GetString(page2.Contents.CreateSingleContent().Stream.UnfilteredValue));

			// a first word wider than the box starts the text, not an empty line
			Assert.Equal(2 * report.calcText("Longword", 10, "").height, report.calcText("Longword ab", 10, "").height, 3);

			// Bold and underline are both read from the CSS-style declarations.
			PdfSharp.Drawing.XFont font = new Zentafen.AceReport.FontManager().getFont("font-weight:bold;text-decoration:underline");
			Assert.True(font.Bold && font.Underline);
		}

		[Fact]
		public void RegistryDeleteOfKeyWithSubkeysSaysItFailed()
		{
			Zentafen.AceReg.AceReg reg = new Zentafen.AceReg.AceReg();
			Assert.True(reg.createKey(@"HKEY_CURRENT_USER\Software\PeonyTest\a\b"));
			// Deleting a key that still has a subkey fails and leaves the subkey in place.
			Assert.False(reg.deleteKey(@"HKEY_CURRENT_USER\Software\PeonyTest\a"));
			Assert.True(reg.keyExists(@"HKEY_CURRENT_USER\Software\PeonyTest\a\b"));
		}
	}
}
