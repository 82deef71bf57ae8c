/*
 * Shows a window with a progress bar that, once shown, asks before copying each top-level file of
 * the server folder over same-named files in the working directory, then reports the count and
 * closes itself; a missing folder only gets a notice. Captions are Program's resource strings
 * formatted with the path or the count.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Update
{
	public class UpdateForm : Form
	{
		String m_UpdateServer;
		ProgressBar m_Progress = new ProgressBar();

		public UpdateForm( String updateServer )
		{
			m_UpdateServer = updateServer;
			Text = Program.M_ResourceManager.GetString("Title");
			m_Progress.Dock = DockStyle.Top;
			Controls.Add(m_Progress);
		}

		protected override void OnShown( EventArgs e )
		{
			base.OnShown(e);
			if ( !Directory.Exists(m_UpdateServer) )
			{
				MessageBox.Show(Caption("NoServer", m_UpdateServer), Text);
			}
			else if ( MessageBox.Show(Caption("Ask", m_UpdateServer), Text, MessageBoxButtons.OKCancel) == DialogResult.OK )
			{
				String[] files = Directory.GetFiles(m_UpdateServer);
				// With the default Step of 1, each copied file advances the bar by one.
				m_Progress.Maximum = files.Length;
				foreach ( String file in files )
				{
					// Into the program's folder, as Program reads its config there.
					File.Copy(file, Path.GetFileName(file), true);
					m_Progress.PerformStep();
				}
				MessageBox.Show(Caption("Done", files.Length), Text);
			}
			Close();
		}

		static String Caption( String name, object value )
		{
			return String.Format(Program.M_ResourceManager.GetString(name), value);
		}
	}
}
