/*
 * Defines the XML shapes for a named watch list and its entries, for use with XmlSerializer.
 * WatchList carries its name as an attribute, an optional WatchListRef child element and a
 * WatchListItems array. Each WatchListItem has name and chart attributes and a Symbol child
 * element. The parameterless constructors and public setters are what XmlSerializer uses to
 * rebuild objects when reading.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace ELRIVIK.Common
{
    #region  WatchList class

    [XmlRootAttribute( "WatchList", Namespace = "", IsNullable=false )]
    public class WatchList
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create the object before it assigns
        /// properties from the XML.
        /// </summary>
        public WatchList()
        {
        }

        public WatchList( string name )
        {
            this.m_name = name;
        }

		[XmlElement( ElementName="WatchListRef" )]
		public WatchListReference WatchListRef
		{
			get
			{
				return m_watchListRef;
			}
			set
			{
				m_watchListRef = value;
			}
		}
		
        [XmlAttribute( DataType="string" ) ]
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// Serialized as a wrapper element named "WatchListItems" with one child per item.
        /// </summary>
        [XmlArrayAttribute( elementName: "WatchListItems" )]
        public List<WatchListItem> WatchListItems
        {
            // The list is created on first read, so callers and the serializer get an empty list
            // rather than null, unless the setter has stored null.
            get
            {
                if ( this.m_items == null )
                {
                    this.m_items = new List<WatchListItem>();
                }
                return this.m_items;
            }
            set
            {
                this.m_items = value;
            }
        }

    	private string m_name;
		private WatchListReference m_watchListRef;
        private List<WatchListItem> m_items;
    }


    [XmlRootAttribute( "WatchListItem", Namespace = "", IsNullable=false )]
    public class WatchListItem
    {
        public WatchListItem()
        {
        }

        public WatchListItem( string name, Symbol symbol, string chart )
        {
            this.m_name = name;
            this.m_symbol = symbol;
            this.m_chart = chart;

        }

        /// <summary>
        /// Gives the name followed by the symbol's string form in parentheses; a null Symbol
        /// concatenates as empty text, giving "Name ()".
        /// </summary>
        public override string ToString()
        {
            return this.m_name + " (" + this.Symbol + ")";
        }

        [XmlAttribute(DataType = "string")]
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }


        [XmlAttribute(DataType = "string")]
        public string Chart
        {
            get
            {
                return this.m_chart;
            }
            set
            {
                this.m_chart = value;
            }
        }



        /// <summary>
        /// Written as a nested element, not an attribute, because Symbol is a complex type.
        /// </summary>
        [XmlElement( ElementName="Symbol" )]
        public Symbol Symbol
        {
            get
            {
                return this.m_symbol;
            }
            set
            {
                this.m_symbol = value;
            }
        }

        private string m_name;
        private string m_chart;
        private Symbol m_symbol;
    }


    #endregion

}
