using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Generic.Util;
using Peony;

namespace Tests
{
	// Test helper: starts Peony's MainForm on fresh storage and answers its modal dialogs in turn.
	public class AppHarness : IDisposable
	{
		public MainForm Form;
		public List<string> Messages = new List<string>();
		readonly Queue<Action<System.Windows.Forms.Form>> answers = new Queue<Action<System.Windows.Forms.Form>>();
		readonly Timer timer = new Timer();

		public static string Home { get { return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile); } }
		public static string DataFolder { get { return Path.Combine(Home, "Documents", "SelvaNex", "FarFast", "Base"); } }

		public AppHarness(params Action<System.Windows.Forms.Form>[] startAnswers) : this(true, startAnswers) { }

		// fresh = false starts again on the storage the last harness left (a restart).
		public AppHarness(bool fresh, params Action<System.Windows.Forms.Form>[] startAnswers)
		{
			string docs = Path.Combine(Home, "Documents", "SelvaNex");
			if (fresh && Directory.Exists(docs)) Directory.Delete(docs, true);
			string config = Path.Combine(Home, "config");
			if (fresh && Directory.Exists(config)) Directory.Delete(config, true);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			// The program makes one main window per process; each test makes its own.
			_SetStatic(typeof(App.Storage.Mem), "_mem", null);
			_SetStatic(typeof(App.Storage.Fillerbook), "_fillers", null);
			_SetStatic(typeof(App.UI.Grid), "m_initialized", false);
			_SetStatic(typeof(App.UI.Grid), "m_fieldItems", null);
			_SetStatic(typeof(App.UI.Grid), "m_pageFieldItems", null);
			foreach (string e in new[] { "CellEnter", "CellLeave", "CellClick", "CellTextChanged" }) _SetStatic(typeof(App.UI.Grid), e, null);
			Answer(startAnswers);
			timer.Interval = 50;
			timer.Tick += delegate { _AnswerTop(); };
			timer.Start();
			Form = new MainForm();
			Form.Show();
			Application.DoEvents();
		}

		static void _SetStatic(Type type, string field, object value)
		{
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		// Queues what to do with the next dialogs (message boxes are always answered OK and recorded).
		public void Answer(params Action<System.Windows.Forms.Form>[] actions)
		{
			foreach (var a in actions) answers.Enqueue(a);
		}

		// Sets a dialog's Data from key, value pairs and closes it with OK.
		public static Action<System.Windows.Forms.Form> Reply(params object[] pairs)
		{
			return f =>
			{
				CCollection c = new CCollection();
				for (int i = 0; i < pairs.Length; i += 2) c.Add((string)pairs[i], pairs[i + 1]);
				f.GetType().GetField("Data").SetValue(f, c);
				f.DialogResult = DialogResult.OK;
			};
		}

		public static Action<System.Windows.Forms.Form> Cancel = f => f.DialogResult = DialogResult.Cancel;

		// Fills a dialog's own controls (field name, value: text, list index, or texts of a TextBox[]) and presses its OK.
		public static Action<System.Windows.Forms.Form> Fill(params object[] pairs)
		{
			return f =>
			{
				Func<string, object> get = n => f.GetType().GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				for (int i = 0; i < pairs.Length; i += 2)
				{
					object c = get((string)pairs[i]);
					if (c is ComboBox) ((ComboBox)c).SelectedIndex = (int)pairs[i + 1];
					else if (c is TextBox[]) for (int j = 0; j < ((TextBox[])c).Length; j++) ((TextBox[])c)[j].Text = ((string[])pairs[i + 1])[j];
					else ((Control)c).Text = (string)pairs[i + 1];
				}
				((Button)get("btnOK")).PerformClick();
			};
		}

		// Types a path into Mono's file dialog and presses its Open button.
		public static Action<System.Windows.Forms.Form> ChooseFile(string path)
		{
			return f =>
			{
				object dialog = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				Func<string, Control> get = n => (Control)typeof(FileDialog).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
				get("fileNameComboBox").Text = path;
				((Button)get("openSaveButton")).PerformClick();
			};
		}

		void _AnswerTop()
		{
			System.Windows.Forms.Form top = null;
			foreach (System.Windows.Forms.Form f in _OpenForms())
				if (f != Form && f.Visible && f.Modal) top = f;
			if (top == null) return;
			FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
			{
				Messages.Add((string)text.GetValue(top));
				top.DialogResult = DialogResult.OK;
				return;
			}
			Messages.Add("dialog: " + top.GetType().Name);
			if (answers.Count > 0) answers.Dequeue()(top);
			else top.DialogResult = DialogResult.Cancel;
		}

		static IEnumerable<System.Windows.Forms.Form> _OpenForms()
		{
			List<System.Windows.Forms.Form> forms = new List<System.Windows.Forms.Form>();
			foreach (System.Windows.Forms.Form f in Application.OpenForms) forms.Add(f);
			return forms;
		}

		// Calls one of MainForm's own methods, as its buttons and keys do.
		public object Call(string method, params object[] args)
		{
			try
			{
				return typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		// Puts the stand-ins of stubs/ first on PATH, as the start command does; returns their emptied log file.
		public static string StubLog()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
			string log = Path.Combine(Home, "stubs.log");
			File.WriteAllText(log, "");
			Environment.SetEnvironmentVariable("STUB_LOG", log);
			return log;
		}

		// The stand-ins' log once a line has come (they run apart from the program).
		public static string ReadLog(string log)
		{
			for (int i = 0; i < 100 && new FileInfo(log).Length == 0; i++) System.Threading.Thread.Sleep(100);
			return File.ReadAllText(log);
		}

		// A PDF of the given page count, each page a labelled box.
		public static string MakePdf(string name, int pages = 1)
		{
			PdfSharp.Pdf.PdfDocument pdf = new PdfSharp.Pdf.PdfDocument();
			for (int i = 0; i < pages; i++)
			{
				PdfSharp.Drawing.XGraphics g = PdfSharp.Drawing.XGraphics.FromPdfPage(pdf.AddPage());
				g.DrawRectangle(PdfSharp.Drawing.XPens.Black, 72, 72, 300, 40);
			}
			string path = Path.Combine(Home, name + ".pdf");
			pdf.Save(path);
			return path;
		}

		public void Dispose()
		{
			timer.Stop();
			Form.Close();
			Form.Dispose();
		}
	}
}
