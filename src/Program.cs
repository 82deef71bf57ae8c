/*
 * Starts the update program by reading an XML settings file from the working directory, choosing a
 * language from it and opening the update form. Each COMPONENT element under the CONFIG root
 * becomes a Hashtable of child element names to inner text, keyed by its NAME attribute. The
 * SysLanguage entry of the Systems component selects the resource files, and any failure while
 * loading falls back to language 0.
 */
using System;
using System.Collections;
using System.Xml;

using System.Windows.Forms;
using System.Resources;


namespace Update
{
	static class Program
	{
		/// <summary>
		/// Filled once in Main, before the form is created.
		/// </summary>
		static Hashtable configInfo = new Hashtable();
		public static System.Resources.ResourceManager M_ResourceManager = null;
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main( string[] args )
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			String UpdateServer = System.String.Empty;

			int iLanguage = 0;
			if ( args.Length > 0 )
			{
				// Only the first argument is used, and without one the form receives an empty
				// string.
				UpdateServer = args[0];
			}

			String fileName = "ZENVOVEL.xml";

			try
			{
				XmlDocument xml = new XmlDocument();
				xml.Load(fileName);
                XmlNodeList configNodes = xml.SelectSingleNode("CONFIG").ChildNodes;
                foreach (XmlNode node in configNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        XmlElement component = (XmlElement)node;
                        if (String.Compare(component.Name, "COMPONENT", true) == 0)
                        {
                            Hashtable table = new Hashtable();
                            XmlNodeList subNodes = (component as XmlElement).ChildNodes;
                            foreach (XmlNode subNode in subNodes)
                            {
                                if (subNode.NodeType == XmlNodeType.Element)
                                {
                                    XmlElement subElement = (XmlElement)subNode;
                                    // The first occurrence of a repeated child element is kept,
                                    // and later ones are logged and skipped.
                                    if (table.ContainsKey(subElement.Name))
                                    {
                                        Console.WriteLine(subElement.Name + "节点已经出现过一次");
                                        continue;
                                    }

                                    table.Add(subElement.Name, subElement.InnerText);
                                }

                            }

                            // A second component with the same NAME makes Add throw, which the
                            // general catch turns into language 0.
                            configInfo.Add(component.GetAttribute("NAME"), table);
                        }
                    }
                }

                {
                    // Without a Systems component the next line throws on null, and a non-numeric
                    // SysLanguage makes int.Parse throw, so both end in language 0.
                    Hashtable extentions = configInfo["Systems"] as Hashtable;
                    if (extentions.Contains("SysLanguage"))
                        iLanguage = int.Parse(extentions["SysLanguage"].ToString());
                }
			}
			catch ( System.IO.FileNotFoundException noExist )
			{
				Console.WriteLine(noExist.ToString());
				iLanguage = 0;
			}
			catch ( Exception except )
			{
				Console.WriteLine(except.ToString());
				iLanguage = 0;
			}
			// Only 1 selects the DradeRel.en resources and sets the button texts, and every other
			// value uses DradeRel.ch.
			if ( iLanguage == 1 )
			{
				M_ResourceManager = System.Resources.ResourceManager.CreateFileBasedResourceManager("DradeRel.en", "", null);

				// Any exception from Unregister is ignored so that Register still runs.
				try
				{
					MessageBoxManager.Unregister();
				}
				catch
				{

				}
				MessageBoxManager.OK = "OK";
				MessageBoxManager.Cancel = "Cancel";
				MessageBoxManager.Register();
			}
			else
			{
				M_ResourceManager = System.Resources.ResourceManager.CreateFileBasedResourceManager("DradeRel.ch", "", null);
			}
			Application.Run(new UpdateForm(UpdateServer));
		}
	}
}
