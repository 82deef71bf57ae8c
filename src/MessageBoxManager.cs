using System;
using System.Windows.Forms;

namespace Update
{
	// Mono has no Win32 hooks: a message box is a modal form, renamed while the application idles.
	public static class MessageBoxManager
	{
		public static String OK = "OK";
		public static String Cancel = "Cancel";

		public static void Register()
		{
			Application.Idle += OnIdle;
		}

		public static void Unregister()
		{
			Application.Idle -= OnIdle;
		}

		static void OnIdle( object sender, EventArgs e )
		{
			foreach ( Form form in Application.OpenForms )
			{
				if ( !form.Modal )
					continue;
				foreach ( Control control in form.Controls )
				{
					if ( !( control is Button ) )
						continue;
					if ( control.Text == "OK" )
						control.Text = OK;
					else if ( control.Text == "Cancel" )
						control.Text = Cancel;
				}
			}
		}
	}
}
