/*
 * Renders MultipleFileUploader controls to HTML text and checks the markup by counting
 * case-insensitive regex matches. One test runs the load step directly and compares the Files
 * array with the file inputs among the control's children. Another moves the stored first-run time
 * in the registry back in time. It checks that rendering still works just under fifteen days and
 * throws at sixteen, then puts the value back.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Win32;
using PribeVex.Web.UI.WebControls;
using Xunit;

// The trial tests change the stored first-run time, which every render reads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MultipleFileUploaderTests
{
	/// <summary>
	/// Exposes the protected OnLoad so a test can run the load step without hosting the control on
	/// a page.
	/// </summary>
	class LoadedUploader : MultipleFileUploader
	{
		public void LoadAsPageDoes() { OnLoad(EventArgs.Empty); }
	}

	static string Render(MultipleFileUploader control)
	{
		var text = new StringWriter();
		// RenderControl writes the control's markup into the StringWriter through an
		// HtmlTextWriter.
		control.RenderControl(new HtmlTextWriter(text));
		return text.ToString();
	}

	static int Count(string html, string pattern) { return Regex.Matches(html, pattern, RegexOptions.IgnoreCase).Count; }

	[Fact]
	public void RendersLabelledStyledFieldsInA500PixelSpan()
	{
		var control = new MultipleFileUploader
		{
			FilesText = "Pick", FilesTextStyle = "color:red", FilesTextCSSClass = "lbl",
			FilesStyle = "border:1px", FilesCSSClass = "fld", FilesCount = 2
		};
		string html = Render(control);

		Assert.Equal(2, Count(html, "type=\"file\""));
		// Each field must carry the default size of 20, then the style and class in that order,
		// and be followed by a br.
		Assert.Equal(2, Count(html, "<input[^>]*size=\"20\"[^>]*style=\"border:1px\"[^>]*class=\"fld\"[^>]*/?><br>"));
		Assert.Equal(2, Count(html, "<span style='color:red' class='lbl'>Pick</span>"));
		Assert.StartsWith("<span", html);
		Assert.Contains("width:500px", html);

		var plain = new MultipleFileUploader { Width = 300, FilesCount = 2 };
		html = Render(plain);
		Assert.Equal(0, Count(html, "<span style='"));
		Assert.Contains("width:300px", html);
	}

	[Fact]
	public void CountAndWidthChangeExistingFields()
	{
		var control = new MultipleFileUploader { FilesCount = 4 };
		// Changes made after construction must reach the rendered fields: asking for 4 fields and
		// then 3 gives three inputs, each with size 35.
		control.FilesCount = 3;
		control.FileFieldWidth = 35;
		string html = Render(control);
		Assert.Equal(3, Count(html, "type=\"file\""));
		Assert.Equal(3, Count(html, "size=\"35\""));
	}

	[Fact]
	public void FilesHoldsTheFileFieldsInOrder()
	{
		var control = new LoadedUploader { FilesText = "File", FilesCount = 3 };
		control.LoadAsPageDoes();
		var fields = new System.Collections.Generic.List<Control>();
		foreach (Control c in control.Controls)
			if (c is HtmlInputFile) fields.Add(c);
		Assert.Equal(3, control.Files.Length);
		Assert.Equal(fields.ToArray(), control.Files);
	}

	[Fact]
	public void TrialEndsAfterFifteenDays()
	{
		// Renders once so that the stored first-run value can be read next.
		Render(new MultipleFileUploader());
		string path = @"HKEY_LOCAL_MACHINE\Software\PribeVex\MultipleFileUploader";
		string found = (string)Registry.GetValue(path, "CKV", null);
		long ticks = long.Parse(found);
		try
		{
			// Only ever an earlier start than the stored one: the test never lengthens the trial.
			Registry.SetValue(path, "CKV", Math.Min(ticks, DateTime.Now.AddDays(-15).AddHours(-1).Ticks).ToString());
			Render(new MultipleFileUploader());

			Registry.SetValue(path, "CKV", Math.Min(ticks, DateTime.Now.AddDays(-16).Ticks).ToString());
			// Sixteen days back must make rendering throw a plain Exception with exactly this
			// message.
			var e = Assert.Throws<Exception>(() => Render(new MultipleFileUploader()));
			Assert.Equal("Your license for MultipleFileUploader component expired. Please contact PribeVex and buy non trial version.", e.Message);
		}
		finally
		{
			// Puts back the original string even when an assertion above fails.
			Registry.SetValue(path, "CKV", found);
		}
	}
}
