/*
 * Loads and saves a list of watch list references as XML, from a URL or a local file, and can
 * optionally read or write each reference's own item file in the same location.
 * WatchListReferenceCollection builds on CollectionBase and raises IBindingList ListChanged events
 * after inserts, removals, replacements and clears, so bound controls can refresh; its search and
 * sort members throw NotSupportedException. Each WatchListReference keeps a snapshot of its
 * properties that MarkClean takes and IsDirty compares against. Sub-files can only be handled
 * after the main list has loaded, because each sub-file name comes from a loaded reference's
 * FileName. Failures are shown in a message box and reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace ELRIVIK.Common
{
    public class  WatchListReferenceCollection : CollectionBase, IBindingList, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Backing delegate for the ListChanged event; it is null while nobody has subscribed,
		/// which OnListChanged checks.
		/// </summary>
		private ListChangedEventHandler onListChanged = null;
		/// <summary>
		/// A single Reset event with index -1 is reused after every clear, since a reset carries no
		/// item data.
		/// </summary>
		private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

		/// <summary>
		/// The URL is a plain concatenation, so url_base must end with '/' and url_file is the file
		/// under it. The result reflects only the main list; a non-OK status returns false with no
		/// message, and sub-file results are ignored.
		/// </summary>
		public bool LoadFromUrl( string url_base, string url_file, bool load_subfiles )
		{
            string url = url_base + url_file;
			bool result = false;

            try
            {
                // The wait cursor is restored both in the catch block and after it, so it resets
                // whether or not the request throws.
                Cursor.Current = Cursors.WaitCursor;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create( url );
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if ( response.StatusCode == HttpStatusCode.OK )
                    {
                        StreamReader sr = new StreamReader( response.GetResponseStream() );

						// LoadFromStream replaces this collection's contents, so the sub-file loop
						// below runs over the freshly loaded references.
						result = this.LoadFromStream( sr );
						sr.Close();

                        if ( load_subfiles )
                        {
                            //for each watchlist, loadfromURL
                            foreach ( WatchListReference watchlist in this)
                            {
                                // Each reference appends its own FileName to the same base URL and
                                // shows its own message on failure.
                                watchlist.LoadFromUrl( url_base );
                            }

                        }
					}
                }
            }
            catch ( Exception ex )
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show( ex.Message );
                result = false;
            }
            Cursor.Current = Cursors.Default;
			return result;
		}

		/// <summary>
		/// Writes the reference list to path + filename, so path needs a trailing separator. With
		/// publish set, only references whose Publish flag is true are written. The result is false
		/// if any sub-file write fails, even when the main file was written.
		/// </summary>
		public bool WriteToFile( string path, string filename, bool publish, bool write_subfiles )
		{
			string filepath = path + filename;
			bool result = false;

			try
			{
				if ( Directory.Exists( path ) == false )
				{
					Directory.CreateDirectory( path );
				}

				if ( File.Exists( path + filename ) )
				{
					File.Delete( path + filename );
				}

				//build files for any that publish flag is true and it has been modified since last write
				XmlSerializer xSer = new XmlSerializer( typeof( WatchListReferenceCollection ) );
				// Starts true and is combined with each sub-file result; &= always evaluates its
				// right side, so the remaining sub-files are still written after one fails.
				bool subfilesWritten = true;
				using (TextWriter tw = new StreamWriter( filepath ))
				{
					// Only the entries chosen for output go into this temporary collection; it is
					// what gets serialized.
					WatchListReferenceCollection tmp = new WatchListReferenceCollection();

					// One timestamp is taken per call, so every entry stamped in this write gets
					// the same PublishedOnDate.
					DateTime publishedOnDate = DateTime.Now;

					foreach ( WatchListReference watchlist in this )
					{
						if ( publish )
						{
							if ( watchlist.Publish )
							{
								//set the published time
								if ( watchlist.IsDirty() )
								{
									watchlist.PublishedOnDate = publishedOnDate;
								}
								tmp.Add( watchlist );

								//save the subfiles here..
								if ( write_subfiles )
								{
									// The sub-file goes in the same folder under the reference's
									// FileName.
									subfilesWritten &= watchlist.WriteToFile( path, publish );
								}
							}
						}
						else
						{
							// Without publish, every entry is written, whatever its Publish flag.
							tmp.Add( watchlist );

							//save the subfiles here..
							if ( write_subfiles )
							{
								subfilesWritten &= watchlist.WriteToFile( path, publish );
							}
						}
					}

					// Serializing tmp rather than this keeps entries that were filtered out by the
					// publish rule out of the file.
					xSer.Serialize( tw, tmp );
				}
				// Reaching this line means the main file was written, because a failure there
				// throws into the catch; so the result depends only on the sub-files.
				result = subfilesWritten;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( ex.Message );
				result = false;
			}
			return result;
		}


		/// <summary>
		/// Clears the collection first, which raises a Reset event, so a null reader leaves the
		/// collection empty and returns false. Each loaded reference is added one at a time, and
		/// each add raises ItemAdded.
		/// </summary>
		public bool LoadFromStream( StreamReader r )
		{
			//clear existing items in it.. then read from stream..
			this.List.Clear();

			XmlSerializer ser = new XmlSerializer( typeof( WatchListReferenceCollection ) );
			if ( r != null )
			{
				XmlTextReader xmlRdr = new XmlTextReader( r );
				// With no resolver, the reader does not fetch external DTDs or entities that the
				// document refers to.
				xmlRdr.XmlResolver = null;

				WatchListReferenceCollection xmlList = (WatchListReferenceCollection) ser.Deserialize( xmlRdr );

				xmlRdr.Close();

                foreach ( WatchListReference watchlist in xmlList )
                {
                    // Taking the snapshot before the add makes each loaded reference start out not
                    // dirty, so only later edits count.
                    watchlist.MarkClean();
                    this.Add( watchlist );
                }
				return true;

			}
			return false;
		}


		/// <summary>
		/// A missing folder or file returns false without a message. Sub-files are read only after
		/// the main file has loaded, and their results do not change the return value.
		/// </summary>
		public bool ReadFromFile( string path, string filename, bool load_subfiles )
		{
            string fileName = path + filename;
			bool result = false;

			try
			{
				if ( Directory.Exists( path ) && File.Exists( fileName ) )
				{
					using (FileStream fs = new FileStream( fileName, FileMode.Open ))
					{
						StreamReader sr = new StreamReader( fs );

						result = this.LoadFromStream( sr );
						sr.Close();
						fs.Close();
					}

					//load subfiles..
					if ( load_subfiles )
					{
						foreach ( WatchListReference watchlist in this )
						{
							watchlist.LoadFromFile( path );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( ex.Message );
				result = false;
			}
			return result;
		}


		// Implement the CollectionBase abstract class.
		public int Add( WatchListReference item )
		{
			// Returns the new index; CollectionBase then calls OnInsertComplete, which raises
			// ItemAdded.
			return( List.Add( item ) );
		}


		public void Insert( int index, WatchListReference item )
		{
			List.Insert( index, item );
		}


		public void Remove( WatchListReference item )
		{
			List.Remove( item );
		}


		public bool Contains( WatchListReference item )
		{
			return( List.Contains( item ) );
		}


		public int IndexOf( WatchListReference item )
		{
			return( List.IndexOf( item ) );
		}


		public void CopyTo( WatchListReference[] array, int index )
		{
			List.CopyTo( array, index );
		}


		/// <summary>
		/// The setter goes through CollectionBase, so OnSetComplete decides whether an ItemChanged
		/// event is raised.
		/// </summary>
		public WatchListReference this[ int index ]
		{
			get
			{
				return( (WatchListReference)List[index] );
			}
			set
			{
				List[index] = value;
			}
		}

		// Implement IBindingList.

		object IBindingList.AddNew()
		{
			// Adds a default reference straight away, which raises ItemAdded, and returns it for
			// the binding client to fill in.
			WatchListReference item = new WatchListReference();
			List.Add( item );
			return item;
		}


		public WatchListReference AddNew()
		{
			// Typed wrapper over the explicit IBindingList.AddNew, so both paths add the same way.
			return ( (WatchListReference)((IBindingList)this).AddNew() );
		}


		protected virtual void OnListChanged( ListChangedEventArgs ev )
		{
			if ( onListChanged != null)
			{
				onListChanged( this, ev );
			}
		}

		// Events
		protected override void OnClear()
		{
		}


		/// <summary>
		/// Clear removes items without per-item events, so a single Reset tells listeners to
		/// re-read the whole list.
		/// </summary>
		protected override void OnClearComplete()
		{
			OnListChanged( resetEvent );
		}


		protected override void OnInsertComplete( int index, object value )
		{
			OnListChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
		}


		protected override void OnRemoveComplete( int index, object value )
		{
			OnListChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
		}


		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			// The comparison is by object reference, so assigning the same instance back at an
			// index raises no event.
			if ( oldValue != newValue )
			{
				OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, index ) );
			}
		}


		/// <summary>
		/// Lets code in this assembly report a property change on a contained reference. IndexOf
		/// returns -1 for a reference that is not in the list, and the event still fires with that
		/// index.
		/// </summary>
		internal void WatchListReferenceChanged( WatchListReference watchlist )
		{
			int index = List.IndexOf( watchlist );
			OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, index ) );
		}

		// Implement IBindingList.

		bool IBindingList.AllowEdit
		{
			get { return true; }
		}


		bool IBindingList.AllowNew
		{
			get { return true; }
		}


		bool IBindingList.AllowRemove
		{
			get { return true; }
		}


		/// <summary>
		/// True because the OnXComplete overrides raise ListChanged for each insert, remove,
		/// replace and clear.
		/// </summary>
		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}


		bool IBindingList.SupportsSearching
		{
			get { return false; }

		}

		/// <summary>
		/// Reported as false, so binding clients should not call the sort members below, which all
		/// throw.
		/// </summary>
		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}


		/// <summary>
		/// Custom accessors store handlers in onListChanged, which OnListChanged invokes.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			add { onListChanged += value; }
			remove { onListChanged -= value; }
		}


		/// <summary>
		/// Throws even though SupportsSorting is false, consistent with sorting being unavailable.
		/// </summary>
		bool IBindingList.IsSorted
		{
			get { throw new NotSupportedException(); }
		}


		ListSortDirection IBindingList.SortDirection
		{
			get { throw new NotSupportedException(); }
		}


		PropertyDescriptor IBindingList.SortProperty
		{
			get { throw new NotSupportedException(); }
		}


		void IBindingList.AddIndex( PropertyDescriptor property )
		{
			throw new NotSupportedException();
		}


		void IBindingList.ApplySort( PropertyDescriptor property, ListSortDirection direction )
		{
			throw new NotSupportedException();
		}


		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}


		void IBindingList.RemoveIndex( PropertyDescriptor property )
		{
			throw new NotSupportedException();
		}


		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException();
		}
	}




    //***********************************************

    public class WatchListReference
    {
        public WatchListReference()
        {
        }

        /// <summary>
        /// Excluded from the collection's XML; the items are stored in the separate file named by
        /// FileName, through WriteToFile and LoadFromStream. The list is created on first read.
        /// </summary>
        [XmlIgnore]
        public List<WatchListItem> WatchListItems
        {
            get
            {
                if (m_items == null)
                {
                    m_items = new List<WatchListItem>();
                }
                return m_items;
            }
            set
            {
                m_items = value;
            }
        }

        /// <summary>
        /// Snapshots the six scalar properties and clears the edited flag. Item contents are not
        /// snapshotted, so item edits are only seen through SetDirty.
        /// </summary>
        public void MarkClean()
        {
            this.clean_m_bCanAutoUpdate = this.m_bCanAutoUpdate;
            this.clean_m_bCanSaveLocal = this.m_bCanSaveLocal;
            this.clean_m_bPublish = this.m_bPublish;
            this.clean_m_FileName = this.m_FileName;
            this.clean_m_Name = this.m_Name;
            this.clean_m_publishedOnDate = this.m_publishedOnDate;
            this.m_itemsEdited = false;
        }

        /// <summary>
        /// Callers must call this after changing items, since IsDirty cannot detect item edits any
        /// other way.
        /// </summary>
        public void SetDirty()
        {
            this.m_itemsEdited = true;
        }

        /// <summary>
        /// Returns true if any property differs from its snapshot or items were flagged. Example:
        /// after MarkClean with Name "A", setting Name to "B" gives true, and setting it back to
        /// "A" gives false again. A new instance is clean, because the snapshot fields and the
        /// current fields share the same defaults.
        /// </summary>
        public bool IsDirty()
        {
            if (
                    this.clean_m_bCanAutoUpdate == this.m_bCanAutoUpdate &&
                    this.clean_m_bCanSaveLocal == this.m_bCanSaveLocal &&
                    this.clean_m_bPublish == this.m_bPublish &&
                    this.clean_m_FileName == this.m_FileName &&
                    this.clean_m_Name == this.m_Name &&
                    this.clean_m_publishedOnDate == this.m_publishedOnDate &&
                    this.m_itemsEdited == false
                )
            {
                return false;
            }
            return true;
        }


        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        public DateTime PublishedOnDate
        {
            get
            {
                return this.m_publishedOnDate;
            }
            set
            {
                this.m_publishedOnDate = value;
            }
        }

        public bool Publish
        {
            get
            {
                return this.m_bPublish;
            }
            set
            {
                this.m_bPublish = value;
            }
        }


       public bool CanSaveLocal
        {
            get
            {
                return this.m_bCanSaveLocal;
            }
            set
            {
                this.m_bCanSaveLocal = value;
            }
        }

        public bool CanAutoUpdate
        {
            get
            {
                return this.m_bCanAutoUpdate;
            }
            set
            {
                this.m_bCanAutoUpdate = value;
            }
        }


        public string FileName
        {
            get
            {
                return this.m_FileName;
            }
            set
            {
                this.m_FileName = value;
            }
        }

        
        /// <summary>
        /// Serializes the item list to path + FileName. A FileName that resolves outside path
        /// raises an IOException, which the catch turns into a message and a false result.
        /// </summary>
        public bool WriteToFile( string path, bool publish )
        {
            string fileName = path + this.FileName;
            bool result = false;

            try
            {
                // Rejects names such as "..\other.xml" that would leave the folder once combined
                // and resolved.
                if (!IsInFolder(path, fileName))
                {
                    throw new IOException("File name is outside the folder: " + this.FileName);
                }

                if (Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                XmlSerializer xSer = new XmlSerializer(typeof(List<WatchListItem>));
                using (TextWriter tw = new StreamWriter(fileName))
                {
                    xSer.Serialize(tw, this.m_items);
                }
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Appends this reference's FileName to the given base URL; a non-OK status returns false
        /// with no message.
        /// </summary>
        public bool LoadFromUrl(string url)
        {
            url += m_FileName;
            bool result = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        StreamReader sr = new StreamReader(response.GetResponseStream());

                        result = this.LoadFromStream(sr);
                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message);
                result = false;
            }
            Cursor.Current = Cursors.Default;
            return result;
        }


        /// <summary>
        /// Empties or creates the item list before reading, so a null reader leaves an empty list
        /// and returns false. Neither the snapshot nor the edited flag is touched.
        /// </summary>
        public bool LoadFromStream(StreamReader r)
        {
            if (this.m_items == null)
            {
                this.m_items = new List<WatchListItem>();
            }
            else
            {
                //clear it
                this.m_items.Clear();
            }

            XmlSerializer ser = new XmlSerializer(typeof(List<WatchListItem>));
            if (r != null)
            {

                XmlTextReader xmlRdr = new XmlTextReader(r);
                // As in the collection's reader, no external DTDs or entities are fetched.
                xmlRdr.XmlResolver = null;

                List<WatchListItem> xmlList = (List<WatchListItem>)ser.Deserialize(xmlRdr);

                xmlRdr.Close();

                // Items are copied into the existing list rather than replacing it, so a list
                // already obtained from WatchListItems sees the new contents.
                foreach (WatchListItem item in xmlList)
                {

                    this.m_items.Add(item);
                }
                return true;

            }
            return false;
        }
        /// <summary>
        /// Returns false without a message if the folder is missing, the name resolves outside it,
        /// or the file does not exist.
        /// </summary>
        public bool LoadFromFile(string path)
        {
            string fileName = path + this.FileName;
            bool result = false;

            try
            {
                if (Directory.Exists(path) && IsInFolder(path, fileName) && File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open))
                    {
                        StreamReader sr = new StreamReader(fs);

                        result = this.LoadFromStream(sr);
                        sr.Close();
                        fs.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// An empty path is treated as the current folder. Example: path "C:\data\" and FileName
        /// "a.xml" resolve to "C:\data\a.xml", which is longer and starts with the folder, so the
        /// result is true. "..\a.xml" resolves to "C:\a.xml", which gives false. An empty FileName
        /// resolves to the folder itself, which is not longer, so it also gives false.
        /// </summary>
        private static bool IsInFolder(string path, string fileName)
        {
            string folder = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." + Path.DirectorySeparatorChar : path);
            string full = Path.GetFullPath(fileName);
            return full.Length > folder.Length && full.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Current property values, compared against the clean_ copies below by IsDirty.
        /// </summary>
        private string m_Name;
        private DateTime m_publishedOnDate;
        private bool m_bPublish;
        private bool m_bCanSaveLocal;
        private bool m_bCanAutoUpdate;
        private string m_FileName;

        /// <summary>
        /// Snapshot taken by MarkClean; these fields change only there.
        /// </summary>
        private string clean_m_Name;
        private DateTime clean_m_publishedOnDate;
        private bool clean_m_bPublish;
        private bool clean_m_bCanSaveLocal;
        private bool clean_m_bCanAutoUpdate;
        private string clean_m_FileName;

        /// <summary>
        /// Set by SetDirty and cleared by MarkClean; it is the only way item edits make a reference
        /// dirty.
        /// </summary>
        private bool m_itemsEdited;

        
        /// <summary>
        /// Stored in the reference's own file rather than in the collection's XML.
        /// </summary>
        private List<WatchListItem> m_items;
    }
}
