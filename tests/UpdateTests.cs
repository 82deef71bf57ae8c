/*
 * Runs the Update program's entry point in throwaway temp folders and answers its message boxes
 * from an Application.Idle handler, recording each box's title and buttons in m_Boxes for the
 * asserts. The tests cover copying on OK, copying nothing on Cancel, choosing the language from
 * the config, and MessageBoxManager renaming buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Update;
using Xunit;

public class UpdateTests
{
	/// <summary>
	/// Filled in the order the boxes show; its count also picks which answer the next box gets.
	/// </summary>
	List<String> m_Boxes = new List<String>();

	// Records each message box as "caption:buttons" and clicks its answer.
	void Answer( Action show, params String[] answers )
	{
		EventHandler idle = ( sender, e ) =>
		{
			foreach ( Form form in Application.OpenForms )
			{
				// Skipping forms that already have a DialogResult stops a box that was clicked but
				// has not yet closed from being recorded twice.
				if ( !form.Modal || form.DialogResult != DialogResult.None )
					continue;
				String box = form.Text + ":";
				Button answer = null;
				foreach ( Control control in form.Controls )
				{
					if ( control is Button )
						box += control.Text + ",";
					// The n-th box is answered with answers[n], because m_Boxes.Count is read
					// before this box is added.
					if ( control.Text == answers[m_Boxes.Count] )
						answer = (Button)control;
				}
				m_Boxes.Add(box.TrimEnd(','));
				answer.PerformClick();
				return;
			}
		};
		Application.Idle += idle;
		try
		{
			show();
		}
		finally
		{
			Application.Idle -= idle;
		}
	}

	static String NewFolder()
	{
		return Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid()).FullName;
	}

	// Starts the program in a new folder with its captions and a config unless systems is null.
	String Start( String systems, String server, params String[] answers )
	{
		String dir = NewFolder();
		foreach ( String file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "DradeRel.*.resources") )
			File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
		if ( systems != null )
			File.WriteAllText(Path.Combine(dir, "ZENVOVEL.xml"), "<CONFIG><COMPONENT NAME=\"Systems\">" + systems + "</COMPONENT></CONFIG>");
		Environment.CurrentDirectory = dir;
		Assembly program = typeof(UpdateForm).Assembly;
		( (Hashtable)program.GetType("Update.Program").GetField("configInfo", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) ).Clear();
		Answer(() => program.EntryPoint.Invoke(null, new object[] { new String[] { server } }), answers);
		return dir;
	}

	[Fact]
	public void OkCopiesServerFiles()
	{
		String server = NewFolder();
		File.WriteAllText(Path.Combine(server, "a"), "new a");
		File.WriteAllText(Path.Combine(server, "b"), "new b");
		// The first OK answers the Ask box and the second answers the Done box.
		String dir = Start("<SysLanguage>1</SysLanguage>", server, "OK", "OK");
		Assert.Equal("new a", File.ReadAllText(Path.Combine(dir, "a")));
		Assert.Equal("new b", File.ReadAllText(Path.Combine(dir, "b")));
		Assert.Equal(new[] { "Update:OK,Cancel", "Update:OK" }, m_Boxes);
	}

	[Fact]
	public void CancelCopiesNothing()
	{
		String server = NewFolder();
		File.WriteAllText(Path.Combine(server, "a"), "new a");
		Assert.False(File.Exists(Path.Combine(Start(null, server, "Cancel"), "a")));
		Assert.Equal(new[] { "升级:OK,Cancel" }, m_Boxes);
	}

	[Theory]
	[InlineData("<SysLanguage>1</SysLanguage><SysLanguage>0</SysLanguage>", "Update")]
	[InlineData("<SysLanguage>2</SysLanguage>", "升级")]
	[InlineData("<SysLanguage>x</SysLanguage>", "升级")]
	[InlineData("", "升级")]
	public void ConfigChoosesLanguage( String systems, String title )
	{
		// An empty server path fails Directory.Exists, so only the one-button NoServer box shows,
		// and its title shows which language was chosen.
		Start(systems, "", "OK");
		Assert.Equal(new[] { title + ":OK" }, m_Boxes);
	}

	[Fact]
	public void RegisteredCaptionsReachMessageBoxes()
	{
		MessageBoxManager.OK = "Fine";
		// Registered before Answer adds its handler, so on each idle the manager renames OK to
		// Fine before the box is recorded.
		MessageBoxManager.Register();
		try
		{
			Answer(() => MessageBox.Show("text", "box", MessageBoxButtons.OKCancel), "Cancel");
		}
		finally
		{
			MessageBoxManager.Unregister();
			MessageBoxManager.OK = "OK";
		}
		Assert.Equal(new[] { "box:Fine,Cancel" }, m_Boxes);
	}
}
