/*
 * Holds user credentials and data-source options in a shape XmlSerializer can read and write.
 * UserName and Password become attributes of a Settings root element. The nested
 * DataSourceSettings becomes a DataSource child element, and its properties are attributes as
 * well.
 */
using System.Xml.Serialization;

namespace ELRIVIK
{
	[XmlRoot("Settings", Namespace = "", IsNullable = false)]
	public class AppSettings
	{
		[XmlElement(ElementName = "DataSource")]
		public DataSourceSettings DataSource
		{
			get	
			{
				return m_DataSourceSettings;
			}
			set
			{
				m_DataSourceSettings = value;
			}
		}
		
		

		/// <summary>
		/// Fields start as empty strings and a fresh DataSourceSettings, so a new object has a
		/// non-null DataSource before any XML is read into it.
		/// </summary>
		public AppSettings()
		{
			m_userName = "";
			m_password = "";
			m_DataSourceSettings = new DataSourceSettings();
		}

		[XmlAttribute(DataType = "string")]
		public string UserName
		{
			set
			{
				m_userName = value;
			}
			get
			{
				return m_userName;
			}
		}
		
		[XmlAttribute(DataType="string")]
		public string Password
		{
			set
			{
				m_password = value;
			}
			get
			{
				return m_password;
			}
		}

		[XmlRoot("DataSourceSettings", Namespace = "", IsNullable = false)]
		public class DataSourceSettings
		{
			/// <summary>
			/// These defaults remain for any attribute missing from the XML, because XmlSerializer
			/// runs this constructor first and only overwrites the attributes it finds.
			/// </summary>
			public DataSourceSettings()
			{
				m_name = "Yahoo";
				m_baseDirectory = "";
				m_bRunScript = false;
				m_ScriptCommand = "C:\\Software\\Infosoft\\Bodhi5\\Main\\BGC5W32.exe *";
				m_Expired = false;
			}

			[XmlAttribute(DataType = "string")]
			public string Name
			{
				set
				{
					m_name = value;
				}

				get
				{
					return m_name;
				}
			}

			[XmlAttribute(DataType = "string")]
			public string BaseDirectory
			{
				set
				{
					m_baseDirectory = value;
				}

				get
				{
					return m_baseDirectory;
				}
			}

			[XmlAttribute(DataType = "boolean")]
			public bool RunScript
			{
				set
				{
					m_bRunScript = value;
				}

				get
				{
					return m_bRunScript;
				}
				
			}
			/// <summary>
			/// RunScript2 reads and writes m_Expired, not m_bRunScript, so it serializes as its own
			/// attribute independent of RunScript.
			/// </summary>
			[XmlAttribute(DataType = "boolean")]
			public bool RunScript2
			{
				set
				{
					m_Expired = value;
				}

				get
				{
					return m_Expired;
				}
				
			}

			[XmlAttribute(DataType = "string")]
			public string ScriptCommand
			{
				set
				{
					m_ScriptCommand = value;
				}

				get
				{
					return m_ScriptCommand;
				}
			}

			private string m_name;
			private string m_baseDirectory;
			private bool m_bRunScript;
			private bool m_Expired;
			private string m_ScriptCommand;
		}

		private	string m_userName;
		private string m_password;
		private DataSourceSettings m_DataSourceSettings;
	}
}
