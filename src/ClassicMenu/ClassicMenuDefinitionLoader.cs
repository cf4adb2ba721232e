/*
 * Builds a ClassicMenuDefinition from an XML stream. Load checks the root element and hands each
 * top-level menu element to LoadMenu. LoadItem then recurses into child elements, turning item,
 * separator, menu and contextPart elements into the matching MenuItem subclasses. Context values
 * starting with "$" are expanded with ContextDirectiveReplacement, so that property must be set
 * before Load to affect them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using GarreTix.Common.Utils;

namespace GarreTix.Ribbon.ClassicMenu
{
    public class ClassicMenuDefinitionLoader
    {
        /// <summary>
        /// Read once by Load; the loader neither rewinds nor closes it.
        /// </summary>
        private Stream stream;
        private string contextDirectiveReplacement = "GarreTixModeler.Core.DiagramItems.";

        public string ContextDirectiveReplacement
        {
            get { return contextDirectiveReplacement; }
            set { contextDirectiveReplacement = value; }
        }

        public ClassicMenuDefinitionLoader(Stream stream)
        {
            this.stream = stream;
        }

        public ClassicMenuDefinition Load()
        {
            var definition = new ClassicMenuDefinition();
            var xDocument = XDocument.Load(stream);
            var xRoot = xDocument.Root;
            // A wrong root name gives null instead of an exception, so callers must check the
            // result; malformed XML still throws from XDocument.Load.
            if (xRoot.Name != "menuDefinition")
                return null;
            LoadMenus(definition, xRoot);
            return definition;
        }

        private void LoadMenus(ClassicMenuDefinition definition, XElement xRoot)
        {
            // Only direct menu children of the root are read; any other top-level element is
            // ignored.
            foreach (XElement xMenu in xRoot.Elements("menu"))
            {
                var menu = LoadMenu(xMenu);
                definition.Menus.Add(menu);
            }
        }

        public Menu LoadMenu(XElement xMenu)
        {
            var name = XmlUtils.GetValue(xMenu.Attribute("name"));
            var reference = XmlUtils.GetValue(xMenu.Attribute("ref"));
            // A missing caption falls back to the name, e.g. name="File" with no caption gives the
            // caption "File".
            var caption = XmlUtils.GetValue(xMenu.Attribute("caption")) ?? name;
            // With the default prefix, "$Shape" becomes "GarreTixModeler.Core.DiagramItems.Shape".
            var context = ReplaceContextDirective(XmlUtils.GetValue(xMenu.Attribute("context")));
            var command = XmlUtils.GetValue(xMenu.Attribute("command"));
            var icon = XmlUtils.GetValue(xMenu.Attribute("icon"));
            // Visibility defaults to true, which matches the saver: it writes the attribute only
            // for hidden menus.
            var visible = XmlUtils.GetBooleanValue(xMenu.Attribute("visible"), true);
            var menu = new Menu(name, caption);
            menu.Visible = visible;
            menu.Reference = reference;
            menu.Context = context;
            menu.Command = command;
            menu.Icon = icon;
            // Every child element is added in document order. An unrecognised element name yields
            // null from LoadItem, and that null still lands in Items.
            foreach (XElement xItem in xMenu.Elements())
                menu.Items.Add(LoadItem(xItem));
            return menu;
        }

        private MenuItem LoadItem(XElement xItem)
        {
            switch (xItem.Name.LocalName)
            {
                case "item":
                    return LoadCommandItem(xItem);
                case "separator":
                    return new MenuSeparator();
                case "menu":
                    return LoadMenu(xItem);
                case "contextPart":
                    return LoadContextPart(xItem);
            }
            return null;
        }

        private MenuCommandItem LoadCommandItem(XElement xItem)
        {
            var name = XmlUtils.GetValue(xItem.Attribute("name"));
            var caption = XmlUtils.GetValue(xItem.Attribute("caption")) ?? name;
            var visible = XmlUtils.GetBooleanValue(xItem.Attribute("visible"), true);
            return new MenuCommandItem(name, caption, visible);
        }

        private ContextPart LoadContextPart(XElement xItem)
        {
            var context = XmlUtils.GetValue(xItem.Attribute("context"));
            context = ReplaceContextDirective(context);
            return new ContextPart(context);
        }

        private string ReplaceContextDirective(string context)
        {
            // Only a leading "$" is replaced, and null passes through unchanged. For example, with
            // the prefix set to "App.", "$Node" becomes "App.Node", while "Node$" is returned as
            // is.
            if (context != null && context.StartsWith("$"))
            {
                return contextDirectiveReplacement + context.Remove(0, 1);
            }
            return context;
        }
    }
}
