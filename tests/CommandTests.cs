/*
 * Tests the command layer without the window by posting named commands with a key/value collection
 * and comparing the XML answer, an ok flag of 1 or 0 followed by a data element. The tests cover
 * file and folder commands, settings that setIni stores and getIni and init read back, form
 * storage that fails when a folder sits where a file must go, and the store reading an empty
 * document. The first two tests delete their folders before starting, so an earlier run leaves
 * nothing behind.
 */
using System;
using System.IO;
using App.Storage;
using Generic.Util;
using Xunit;

namespace Tests
{
	public class CommandTests
	{
		// Sends a command as the program does (keys other than data go into param) and returns the answer's XML.
		static string Post(string cmd, params string[] pairs)
		{
			CCollection c = new CCollection();
			for (int i = 0; i < pairs.Length; i += 2) c.Add(pairs[i], pairs[i + 1]);
			// Concatenating with "" turns the result item into text, and a null result becomes "".
			return "" + localnative.post(cmd, c).Item("result");
		}

		[Fact]
		public void FileCommandsCreateSaveFindRemove()
		{
			string root = Path.Combine(AppHarness.Home, "cmd");
			if (Directory.Exists(root)) Directory.Delete(root, true);
			// The paths use backslashes; the test expects the command to turn them into real
			// nested folders, as the later Path.Combine read checks.
			string dir = AppHarness.Home + "\\cmd\\sub", file = dir + "\\a.txt";
			Assert.Equal("<ok>1</ok><data></data>", Post("dirCreate", "path", dir));
			Assert.Equal("<ok>1</ok><data></data>", Post("save", "path", file, "data", CBuffer.UTF8ToBase64("hello")));
			// save expects its data in Base64; plain "hello" is refused with ok 0, and the file
			// keeps the content written just before.
			Assert.Equal("<ok>0</ok><data></data>", Post("save", "path", file, "data", "hello"));
			Assert.Equal("hello", File.ReadAllText(Path.Combine(root, "sub", "a.txt")));
			Assert.Equal("<ok>1</ok><data></data>", Post("exists", "path", file));
			Assert.Equal("<ok>1</ok><data></data>", Post("remove", "path", file));
			Assert.Equal("<ok>0</ok><data></data>", Post("exists", "path", file));
			Assert.Equal("<ok>1</ok><data></data>", Post("dirRemove", "path", dir));
			Assert.False(Directory.Exists(Path.Combine(root, "sub")));
		}

		[Fact]
		public void IniKeepsWhatSetIniWrites()
		{
			string config = Path.Combine(AppHarness.Home, "config");
			if (Directory.Exists(config)) Directory.Delete(config, true);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			// On the emptied config folder getIni answers 0 before init runs.
			Assert.StartsWith("<ok>0</ok>", Post("getIni", "data", "<key>Recent0</key>"));
			Assert.StartsWith("<ok>1</ok>", Post("init"));
			Assert.Equal("<ok>1</ok><data></data>", Post("setIni", "data", "<key>Recent0</key><value>abc</value>"));
			Assert.Equal("<ok>1</ok><data></data>", Post("setIni", "data", "<key>GridHeightRatio</key><value>0.5</value>"));
			Assert.Equal("<ok>1</ok><data><value>abc</value></data>", Post("getIni", "data", "<key>Recent0</key>"));
			Assert.Equal("<ok>1</ok><data><value>0.5</value></data>", Post("getIni", "data", "<key>GridHeightRatio</key>"));
			// init's answer carries stored settings as elements named after their keys.
			Assert.Contains("<GridHeightRatio>0.5</GridHeightRatio>", Post("init"));
		}

		[Fact]
		public void FormStoreReportsAFileItCannotWriteOrRemove()
		{
			// a folder named as the form's file stands for a file that cannot be written or removed
			string pdf = Path.Combine(AppHarness.DataFolder, "Blocked.pdf"), fff = Path.Combine(AppHarness.DataFolder, "Blocked.fff");
			Directory.CreateDirectory(pdf);
			string form = "<workbookId>1</workbookId><name>Blocked</name><design><Design>d</Design></design><pdf>" + CBuffer.UTF8ToBase64("%PDF") + "</pdf>";
			Assert.StartsWith("<ok>0</ok>", Post("addFiller", "data", form));
			// The roles now swap: the .pdf path becomes a real file and the .fff path a folder, so
			// removing the form fails on the .fff.
			Directory.Delete(pdf);
			File.Delete(fff);
			Directory.CreateDirectory(fff);
			File.WriteAllText(pdf, "%PDF");
			// removeFiller takes the form's name, Base64-encoded, in fillerId.
			Assert.StartsWith("<ok>0</ok>", Post("removeFiller", "data", "<fillerId>" + CBuffer.UTF8ToBase64("Blocked") + "</fillerId>"));
			Directory.Delete(fff);
		}

		[Fact]
		public void StoreTakesAnEmptyDocument()
		{
			// Invoke writes out and ref parameters back into this array, so args[2] holds GetDoc's
			// output after the call: 0 for zero bytes.
			object[] args = { new byte[0], null, null };
			Assert.True((bool)typeof(localnative).Assembly.GetType("App.CommandStore").GetMethod("GetDoc").Invoke(null, args));
			Assert.Equal(0, args[2]);
		}
	}
}
