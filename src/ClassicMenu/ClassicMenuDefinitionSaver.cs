/*
 * Writes a ClassicMenuDefinition back to XML in the layout the loader reads. Save opens a writer
 * on a temporary file. WriteMenu walks the tree recursively and dispatches each item by its type.
 * The finished file then replaces the target. Optional attributes are written only when they
 * differ from what the loader assumes when they are absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using GarreTix.Common.Utils;

namespace GarreTix.Ribbon.ClassicMenu
{
    public class ClassicMenuDefinitionSaver
    {
        private string fileName;
        /// <summary>
        /// Assigned inside Save; the Write helpers depend on it and work only while Save is
        /// running.
        /// </summary>
        private XmlTextWriter writer;

        public ClassicMenuDefinitionSaver(string fileName)
        {
            this.fileName = fileName;
        }

        public void Save(ClassicMenuDefinition definition)
        {
            // Writing to a side file first means a failure while writing leaves the existing file
            // untouched, e.g. "menu.xml" is built as "menu.xml.saving".
            var fileNameToSave = fileName + ".saving";
            using (var writer = this.writer = new XmlTextWriter(fileNameToSave, Encoding.UTF8))
            {
                writer.WriteStartElement("menuDefinition");
                WriteMenus(definition.Menus);
                writer.WriteEndElement();
                writer.Flush();
            }
            // The old file is deleted first because File.Move throws when the destination exists;
            // File.Delete does nothing when the file is missing.
            File.Delete(fileName);
            File.Move(fileNameToSave, fileName);
        }

        private void WriteMenus(List<Menu> menus)
        {
            foreach (var menu in menus)
                WriteMenu(menu);
        }

        private void WriteMenu(Menu menu)
        {
            writer.WriteStartElement("menu");
            writer.WriteAttributeString("name", menu.Name);
            if (!String.IsNullOrWhiteSpace(menu.Caption))
                writer.WriteAttributeString("caption", menu.Caption);
            // Visible is written only when false, since a missing attribute loads as true.
            if (!menu.Visible)
                writer.WriteAttributeString("visible", XmlUtils.BooleanToString(menu.Visible));
            if (!String.IsNullOrWhiteSpace(menu.Reference))
                writer.WriteAttributeString("ref", menu.Reference);
            // Context is written in its expanded form, so a "$" directive read by the loader is
            // not restored on save.
            if (!String.IsNullOrWhiteSpace(menu.Context))
                writer.WriteAttributeString("context", menu.Context);
            if (!String.IsNullOrWhiteSpace(menu.Command))
                writer.WriteAttributeString("command", menu.Command);
            if (!String.IsNullOrWhiteSpace(menu.Icon))
                writer.WriteAttributeString("icon", menu.Icon);
            foreach (var item in menu.Items)
            {
                // Menu is tested before the other types; null entries and unknown item types match
                // no branch and are skipped.
                if (item is Menu)
                    WriteMenu((Menu)item);
                else if (item is MenuCommandItem)
                    WriteMenuCommandItem((MenuCommandItem)item);
                else if (item is MenuSeparator) WriteSeparator();
                else if (item is ContextPart) WriteContextPart((ContextPart)item);
            }
            writer.WriteEndElement();
        }

        private void WriteContextPart(ContextPart item)
        {
            writer.WriteStartElement("contextPart");
            writer.WriteAttributeString("context", item.Context);
            writer.WriteEndElement();
        }

        private void WriteMenuCommandItem(MenuCommandItem item)
        {
            writer.WriteStartElement("item");
            writer.WriteAttributeString("name", item.Name);
            if (!String.IsNullOrWhiteSpace(item.Caption))
                writer.WriteAttributeString("caption", item.Caption);
            if (!item.Visible)
                writer.WriteAttributeString("visible", XmlUtils.BooleanToString(item.Visible));
            writer.WriteEndElement();
        }

        private void WriteSeparator()
        {
            writer.WriteStartElement("separator");
            writer.WriteEndElement();
        }
    }
}
