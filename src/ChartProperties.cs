/*
 * Holds a chart's settings so that XmlSerializer can write and read them as a ChartProperties
 * element with no namespace. Each scalar value becomes a string attribute, and the per-area
 * formulas become a ChartAreas list. Properties only store and return their fields, with no
 * checks.
 */
using System.Xml.Serialization;

namespace ELRIVIK 
{
  [XmlRoot("ChartProperties",Namespace="" , IsNullable=false)]
  public class ChartProperties
  {
    private string m_name;
    private string[] m_Formula;
    private string m_skin;
    private string m_cycle;
    private string m_barType;
    private string m_areaPercents;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create the object when reading XML.
    /// </summary>
    public ChartProperties()
    {
    }
    
    [XmlAttribute(DataType="string")] 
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
    
    
    /// <summary>
    /// Each array entry is written as one child element inside ChartAreas.
    /// </summary>
    [XmlArray("ChartAreas")]
    public string[] FormulaAreas
    {
      get
      {
        return m_Formula;
      }
      set
      {
        m_Formula=  value;
      }
    }
    
    /// <summary>
    /// Kept as one raw string; nothing here parses or validates it.
    /// </summary>
    [XmlAttribute(DataType="string")] 
    public string  AreaPercents
    {
      set
      {
        m_areaPercents = value;
      }
      
      get
      {
        return m_areaPercents;
      }
    }

    [XmlAttribute(DataType="string")] 
    public string Skin
    {
      set
      {
        m_skin = value;
      }
      get
      {
        return m_skin;
      }
    }

    [XmlAttribute(DataType="string")] 
    public string Cycle
    {
      set
      {
        m_cycle = value;
      }
      get
      {
        return m_cycle;
      }
    }
      
    [XmlAttribute(DataType="string")] 
    public string BarType
    {
      set
      {
        m_barType = value;
      }
      
      get
      {
        return m_barType;
      }
    }
  }
}
