/*
 * Holds the three lists a ribbon bar works from: header items, whose order sets layout and
 * hit-test order, tabs, and context tab groups.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GarreTix.Ribbon.RibbonControl
{
  public class RibbonContent
  {
    private List<RibbonHeaderItem> tabHeaders = new List<RibbonHeaderItem>();
    private List<RibbonTab> tabs = new List<RibbonTab>();
    private List<RibbonContextTabGroup> tabGroups = new List<RibbonContextTabGroup>();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<RibbonHeaderItem> TabHeaders
    {
      get { return tabHeaders; }
      set { tabHeaders = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<RibbonTab> Tabs
    {
      get { return tabs; }
      set { tabs = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<RibbonContextTabGroup> TabGroups
    {
      get { return tabGroups; }
      set { tabGroups = value; }
    }
  }
}
