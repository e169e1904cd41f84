/*
 * Checks the ribbon XML that Connect returned when the fixture started against the container's
 * components and commands. The XML is parsed once per test instance from the fixture's RibbonXml.
 * Ids gathers every id in a subtree, and the tests map those ids to commands through CommandPath
 * and CommandById.
 */
using System.Linq;
using System.Xml.Linq;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>
    /// The ribbon that PowerPoint gets from Connect reaches every component's commands.
    /// </summary>
    public class RibbonReachTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;
        readonly XDocument ribbon;

        public RibbonReachTests(AddinStart start)
        {
            this.start = start;
            ribbon = XDocument.Parse(start.RibbonXml);
        }

        string[] Ids(XElement element)
        {
            // Elements without an id attribute cast to null and are dropped, so the array holds
            // only real ids, the element's own included.
            return element.DescendantsAndSelf().Select(e => (string)e.Attribute("id")).Where(id => id != null).ToArray();
        }

        [Fact]
        public void EachComponentThatRegistersCommandsHasAControl()
        {
            // Each id is kept both as written and reduced by CommandPath to its command id, so a
            // child control such as one ending in '.1' also counts for its parent command.
            var ids = Ids(ribbon.Root).SelectMany(id => new[] { id, new CommandPath(id).CommandId }).ToList();
            foreach (Component component in start.Addin.Container.AllComponents().Where(c => c.Commands.Any()))
                Assert.True(component.Commands.Any(c => ids.Contains(c.Id)), component.GetType().Name + " has no control");
        }

        [Fact]
        public void EveryIdIsAnXmlNameAndEveryCallbackTheRibbonNamesIsAMethodOfConnect()
        {
            Assert.All(Ids(ribbon.Root), id => System.Xml.XmlConvert.VerifyNCName(id));
            // The lookup gets the XML-encoded form of an id with spaces and '>' and must still
            // return the command whose Id is the plain text.
            Assert.Equal("Insert >> Oval", start.Addin.Container.CommandById(System.Xml.XmlConvert.EncodeLocalName("Insert >> Oval")).Id);
            // Any attribute whose local name starts with 'get' or 'on' is taken as a callback
            // name; Distinct checks each name once.
            var callbacks = ribbon.Descendants().Attributes()
                .Where(a => a.Name.LocalName.StartsWith("get") || a.Name.LocalName.StartsWith("on")).Select(a => a.Value).Distinct();
            Assert.All(callbacks, name => Assert.NotNull(typeof(global::CalvaTia.Connect).GetMethod(name)));
        }

        [Fact]
        public void AMenuItemFromThePlaceholderChangesTheSelectedShapes()
        {
            XElement placeholder = ribbon.Descendants().Single(e => (string)e.Attribute("id") == "QatPlaceholder.Button4");
            Assert.Contains("Development.6", Ids(placeholder));
            Shape[] boxes = start.TwoSelectedBoxes();
            start.Addin.OnAction(new HostRibbonControl("Development.6"));
            Assert.Equal("First box\r#000000", boxes[0].TextFrame.TextRange.Text);
        }

        [Fact]
        public void EachSaveAndSendControlReachesItsOwnCommand()
        {
            var ids = Ids(ribbon.Root).Where(id => id.StartsWith("CommandSaveCopyAs.") || id.StartsWith("CommandSendAsEmail.")).ToList();
            // Exactly eight such controls are expected, and each must resolve to a command whose
            // Id is the full control id, not a shortened path.
            Assert.Equal(8, ids.Count);
            Assert.All(ids, id => Assert.Equal(id, start.Addin.Container.CommandById(id).Id));
        }

        [Fact]
        public void TheProductivityAlignGroupHoldsTheAlignmentCommandsInOrder()
        {
            // Matched by suffix because the group id may carry a prefix; a missing id becomes an
            // empty string, so EndsWith is never called on null.
            XElement group = ribbon.Descendants().Single(e => ((string)e.Attribute("id") ?? "").EndsWith("GROUP_COMMANDS_ALIGN"));
            var alignment = start.Addin.Container.ComponentByType<global::CalvaTia.Alignment.Alignment>().Commands.Take(15).Select(c => c.Id);
            // Only the first 15 are compared, in order, so the group may hold further controls
            // after the component's commands.
            Assert.Equal(alignment, group.Elements().Select(e => (string)e.Attribute("id")).Take(15));
        }
    }
}
