using System;
using System.Reflection;
using System.Net;
using System.IO;

namespace ELRIVIK
{
  /// <summary>
  /// Provide support for autoupdate of ELRIVIK assemblies ..
  /// </summary>
  public class UpdateInfo
  {
    private bool gotten;
    private DateTime m_releaseTime;
    private System.Version m_version;
    private string m_updateUrl;
    private int m_graceDays;

    /// <summary>
    /// Fetches the version page once. Any failure, including a bad date or version line, shows the
    /// error and leaves Good false, and then the other members carry no fetched data.
    /// </summary>
    public UpdateInfo(string version_url,string update_url)
    {
      // Grace - days - this is a period in which updates wont be forced on the user
      m_graceDays = 30;
      m_updateUrl = update_url;
      gotten = false;

      try
      {
        // The wait cursor is reset on both paths: in the catch before the message box, and again
        // after the try.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(version_url);
        request.Timeout = 10000;// 10 second timeout ..
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        {
          if(response.StatusCode == HttpStatusCode.OK)
          {
            // parse the version-info page - which has the structure ..
            // Version
            // Release Date
            StreamReader sr = new StreamReader(response.GetResponseStream());
            string version , release_time;
          
            // read version ..
            version = sr.ReadLine();
            // read release date ..
            release_time = sr.ReadLine();
          
            // The release date is parsed as en-AU so day and month order does not depend on the
            // user's locale. For example, "03/04/2010" is 3 April.
            System.IFormatProvider culture = new System.Globalization.CultureInfo("en-AU", false);
            m_releaseTime = DateTime.Parse(release_time,culture);
            m_version = new System.Version(version);
            gotten = true;
          }
        }
      }
      catch(Exception e)
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default ;
        System.Windows.Forms.MessageBox.Show(e.Message);
        gotten = false;
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// Indicates whether we could download info okay or not.
    /// </summary>
    public bool Good
    {
      get
      {
        return gotten;
      }
    }

    public bool IsUpdateAvailable()
    {
      // This compares against the version of the assembly containing UpdateInfo, which need not be
      // the entry executable.
      System.Version ver = Assembly.GetExecutingAssembly().GetName().Version;
      
      if(ver < m_version)
      {
        return true;
      }
      return false;
    }

    public string Version
    {
      get
      {
        return m_version.ToString();
      }
    }

    public string ReleaseTime
    {
      get
      {
        return m_releaseTime.ToString() ;
      }
    }

    /// <summary>
    /// Default period is 30 days since release until updates are no longer optional.
    /// </summary>
    public bool ForceUpdate()
    {
      // Only meaningful when Good is true. Otherwise m_releaseTime still holds its default value.
      TimeSpan diff = DateTime.Now.Subtract(m_releaseTime);

      // Days is truncated to whole days. With 30 grace days, an age of 30 days 23 hours is not
      // forced, and an age of 31 days is.
      if(diff.Days> m_graceDays)
      {
        return true ;
      }
      return false;
    }


    /// <summary>
    /// this will do it ... brute force style ..
    /// </summary>
    /// <param name="info"></param>
    /// <param name="force"></param>
    public void DoUpdate(UpdateInfo info, bool force)
    {
      // The dialog is disposed as soon as its modal run ends.
      using (ELRIVIKUpdateDlg dlg = new ELRIVIKUpdateDlg(info , force))
      {
        dlg.ShowDialog();
      }
    }

    /// <summary>
    /// Set the time that we will offset from release before forcing an auto upgrade
    /// </summary>
    public int GraceDays
    {
      get
      {
        return m_graceDays;
      }
      set
      {
        m_graceDays = value;
      }
    }

    public string UpdateURL
    {
      get
      {
        return m_updateUrl;
      }
    }
  }
}
