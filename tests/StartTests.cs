/*
 * Checks that the first start opens the new-form dialog and writes the sample form file; all tests
 * in the assembly run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartShowsTheNewFormDialog()
		{
			using (AppHarness app = new AppHarness())
			{
				Assert.Contains("dialog: frmFormNew", app.Messages);
				Assert.True(System.IO.File.Exists(System.IO.Path.Combine(AppHarness.DataFolder, "Sample.fff")));
			}
		}
	}
}
