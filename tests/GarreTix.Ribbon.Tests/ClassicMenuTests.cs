/*
 * Checks that a classic menu definition read from XML, written out by the saver and read back
 * gives the same model, and that a document with another root element loads as null. Describe
 * flattens each item and its nested items into one string, so two models compare as text.
 */
using System.IO;
using System.Linq;
using System.Text;
using GarreTix.Ribbon.ClassicMenu;
using Xunit;

public class ClassicMenuTests
{
    /// <summary>
    /// The layout covers a nested menu, a separator, an item hidden with visible='false' and given
    /// no caption, a submenu with a context and a contextPart, and an empty menu.
    /// </summary>
    private const string Layout = @"<menuDefinition>
  <menu name='file' caption='File' command='open' icon='file.png' ref='main'>
    <item name='new' caption='New' />
    <separator />
    <item name='secret' visible='false' />
    <menu name='recent' context='$Shape' visible='false'>
      <contextPart context='$Connector' />
    </menu>
  </menu>
  <menu name='edit' />
</menuDefinition>";

    private static ClassicMenuDefinition Load(string xml)
    {
        // The stream is disposed as soon as Load returns, so the returned model must already be
        // complete by then.
        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
        {
            return new ClassicMenuDefinitionLoader(stream).Load();
        }
    }

    /// <summary>
    /// Adds Context for a ContextPart, and for a Menu its reference, context, command, icon and,
    /// recursively, its items in brackets; a difference anywhere in the tree changes the string.
    /// </summary>
    private static string Describe(MenuItem item)
    {
        string text = item.GetType().Name + ":" + item.Name + "|" + item.Caption + "|" + item.Visible;
        if (item is ContextPart part)
            text += "|" + part.Context;
        if (item is Menu menu)
            text += "|" + menu.Reference + "|" + menu.Context + "|" + menu.Command + "|" + menu.Icon + "[" + string.Join(",", menu.Items.Select(Describe)) + "]";
        return text;
    }

    [Fact]
    public void SavedLayoutLoadsAsTheSameModel()
    {
        ClassicMenuDefinition loaded = Load(Layout);
        string file = Path.GetTempFileName();
        new ClassicMenuDefinitionSaver(file).Save(loaded);
        ClassicMenuDefinition reloaded = Load(File.ReadAllText(file));
        // The temporary file is deleted only after it has been read back.
        File.Delete(file);

        string expected = string.Join(";", loaded.Menus.Select(Describe));
        Assert.Equal(expected, string.Join(";", reloaded.Menus.Select(Describe)));
        // The secret item has no caption in the XML, yet it is described with the caption
        // "secret". The loader is therefore expected to fill a missing caption from the name and
        // to expand $Shape and $Connector into full type names.
        Assert.Contains("MenuCommandItem:secret|secret|False", expected);
        Assert.Contains("ContextPart:GarreTixModeler.Core.DiagramItems.Connector", expected);
        Assert.Contains("|GarreTixModeler.Core.DiagramItems.Shape|", expected);
        Assert.Contains("|main||open|file.png[", expected);
    }

    [Fact]
    public void OtherRootGivesNull()
    {
        // An unknown root gives null instead of throwing.
        Assert.Null(Load("<menus><menu name='file' /></menus>"));
    }
}
