/*
 * Collects context tabs under a name, caption and colour, and holds a bounds rectangle that the
 * header writes during layout and fills when painting. VisibilityChanged is raised only when
 * Visible actually changes value. AddTab marks a tab as a context tab, links it back to this group
 * and passes it to the owner, so Owner must be set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
  public class RibbonContextTabGroup
  {
    private RibbonBar owner;
    private Color contextColor = Color.Transparent;
    private readonly List<RibbonTab> tabs = new List<RibbonTab>();
    private Rectangle bounds;
    private bool visible;

    public RibbonBar Owner
    {
      get { return owner; }
      set { owner = value; }
    }

    public string Name { get; set; }

    public string LocalizationName { get; set; }

    public string Caption { get; set; }

    public Color ContextColor
    {
      get { return contextColor; }
      set { contextColor = value; }
    }

    public IList<RibbonTab> Tabs
    {
      // Returns a read-only wrapper; tabs are added only through AddTab.
      get { return tabs.AsReadOnly(); }
    }

    public Rectangle Bounds
    {
      get { return bounds; }
      set { bounds = value; }
    }

    public bool Visible
    {
      get { return visible; }
      set
      {
        if (visible != value)
        {
          visible = value;
          OnVisibilityChanged(EventArgs.Empty);
        }
      }
    }

    public RibbonContextTabGroup()
    {
    }

    public RibbonContextTabGroup(string name, string localizationName)
    {
      this.Name = name;
      this.LocalizationName = localizationName;
      // Caption starts as the localization name until set otherwise.
      this.Caption = localizationName;
    }

    public RibbonContextTabGroup(string name, string localizationName, Color contextColor)
      : this(name, localizationName)
    {
      this.contextColor = contextColor;
    }

    public void AddTab(RibbonTab tab)
    {
      tab.Type = RibbonTabType.Context;
      tab.ContextGroup = this;
      tabs.Add(tab);
      // Throws if Owner is null, after the tab has already been marked and added to this group.
      owner.AddTab(tab);
    }

    public event EventHandler VisibilityChanged;

    protected void OnVisibilityChanged(EventArgs e)
    {
      if (VisibilityChanged != null)
      {
        VisibilityChanged(this, e);
      }
    }
  }
}
