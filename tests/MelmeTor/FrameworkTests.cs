/*
 * xUnit tests that drive the library through its public calls: version ordering, attribute-driven
 * XML serialization round trips, factory auto-creation, string helpers, preferences kept in memory
 * and in the registry, container lookup of components and commands, the error modes of Execute,
 * and localization fallback. Each serializer and factory test first calls
 * ClassLoader.Instance.Init on this test assembly, which declares the types those tests use. The
 * localization test changes the language of a shared singleton database and restores it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os.Registry;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using Xunit;
using Version = MelmeTor.Application.Deployment.Version;

namespace Tests.MelmeTor
{
    public enum Shade { Light, Dark }

    /// <summary>
    /// Label is left null on one item; the list check in the round trip still reads "4:" because
    /// string concatenation treats null as empty.
    /// </summary>
    public class Inner
    {
        [SerializeAttribute] public int N { get; set; }
        [SerializeAttribute] public string Label { get; set; }
    }

    public class Outer
    {
        /// <summary>
        /// The constructor's empty list is what XmlSerializerSkipsANullList expects back after
        /// Items was null when written.
        /// </summary>
        public Outer() { Items = new List<Inner>(); }
        [SerializeAttribute] public int X { get; set; }
        [SerializeAttribute] public string Name { get; set; }
        [SerializeAttribute] public Shade Shade { get; set; }
        [SerializeElement] public Inner Child { get; set; }
        [SerializeElements] public List<Inner> Items { get; set; }
    }

    public class PathNoted
    {
        /// <summary>
        /// PathXml gives a dotted path instead of the property's own place; the test only checks
        /// that writing and reading agree on it.
        /// </summary>
        [SerializeElementText(PathXml = "Note.Text")] public string Note { get; set; }
        [SerializeAttribute(PathXml = "Meta.at")] public int At { get; set; }
    }

    /// <summary>
    /// AutoPartA and AutoPartB are the two implementations the factory test expects when it asks
    /// for an IEnumerable of this interface.
    /// </summary>
    public interface IAutoPart { }
    public class AutoPartA : IAutoPart { }
    public class AutoPartB : IAutoPart { }
    /// <summary>
    /// Only a string constructor exists, so the factory has to supply that argument itself.
    /// </summary>
    public class AutoNamed { public AutoNamed(string name) { } }

    public class CommandPing : CommandCallback
    {
        /// <summary>
        /// The LocalizedText id "CommandPing" is the same string the container test passes to
        /// CommandById.
        /// </summary>
        public CommandPing(Container container, Action action) : base(container, action, new LocalizedText("CommandPing")) { }
    }

    public class FrameworkTests
    {
        /// <summary>
        /// Builds a version that uses the full comparer, Stable unless a tier is given.
        /// </summary>
        static Version V(string text, ReleaseTiers tier = ReleaseTiers.Stable)
        {
            return new Version(text, tier, Singleton<Version.FullVersionComparer>.Instance);
        }

        [Fact]
        public void VersionComparesNumbersThenTiers()
        {
            Assert.True(V("1.2.3.4") < V("1.10.0.0"));
            // Equal numbers fall through to the tier, where Beta ranks below Stable.
            Assert.True(V("2.0.0.0", ReleaseTiers.Beta) < V("2.0.0.0"));
            Assert.True(V("2.0.0.0") == V("2.0.0.0"));
            Assert.Equal("1.2.3.4", V("1.2.3.4").ToString());
            var majorMinor = new Version("1.2.9.9", Singleton<Version.MajorMinorComparer>.Instance);
            // This version uses MajorMinorComparer while V uses the full comparer; comparing the
            // two must throw ArgumentException.
            Assert.Throws<ArgumentException>(() => majorMinor < V("1.3.0.0"));
        }

        [Fact]
        public void XmlSerializerRoundTrip()
        {
            ClassLoader.Instance.Init(typeof(FrameworkTests).Assembly);
            var container = new Container();
            // "a<b" checks that a markup character in an attribute survives writing and reading.
            var outer = new Outer { X = 5, Name = "a<b", Shade = Shade.Dark, Child = new Inner { N = 7, Label = "c" } };
            outer.Items.Add(new Inner { N = 3, Label = "x" });
            outer.Items.Add(new Inner { N = 4 });

            var xml = outer.ToXml(container);
            var back = XmlSerializer.FromXml<Outer>(container, xml.ToString());

            Assert.Equal(5, back.X);
            Assert.Equal("a<b", back.Name);
            Assert.Equal(Shade.Dark, back.Shade);
            Assert.Equal(7, back.Child.N);
            Assert.Equal(new[] { "3:x", "4:" }, back.Items.Select(a => a.N + ":" + a.Label));
            // Serializing the read-back object must give the same text, so output depends only on
            // the values.
            Assert.Equal(xml.ToString(), back.ToXml(container).ToString());
            // A root element that does not match Outer raises XmlSerializerException.
            Assert.Throws<XmlSerializerException>(() => XmlSerializer.FromXml<Outer>(container, "<Unknown/>"));
        }

        [Fact]
        public void XmlSerializerSkipsANullList()
        {
            ClassLoader.Instance.Init(typeof(FrameworkTests).Assembly);
            var container = new Container();
            // Items is null on write; the read-back object still has the list its constructor
            // made.
            var xml = new Outer { X = 2, Items = null }.ToXml(container);

            var back = XmlSerializer.FromXml<Outer>(container, xml.ToString());
            Assert.Equal(2, back.X);
            Assert.Empty(back.Items);
        }

        [Fact]
        public void XmlSerializerWritesWherePathXmlReads()
        {
            ClassLoader.Instance.Init(typeof(FrameworkTests).Assembly);
            var container = new Container();
            var xml = new PathNoted { Note = "n", At = 4 }.ToXml(container);

            var back = XmlSerializer.FromXml<PathNoted>(container, xml.ToString());
            Assert.Equal("n", back.Note);
            Assert.Equal(4, back.At);
        }

        [Fact]
        public void FactoryAutoCreatesAnEnumerableOfAnInterface()
        {
            ClassLoader.Instance.Init(typeof(FrameworkTests).Assembly);
            // Sorted by name because the test does not rely on the order in which implementations
            // are found.
            var parts = (IAutoPart[])new Factory().CreateByTypeAutoParameters(typeof(IEnumerable<IAutoPart>));
            Assert.Equal(new[] { typeof(AutoPartA), typeof(AutoPartB) }, parts.Select(p => p.GetType()).OrderBy(t => t.Name));
            Assert.IsType<AutoNamed>(new Factory().CreateByTypeAutoParameters(typeof(AutoNamed)));   // a string parameter gets null
        }

        [Fact]
        public void SplitCamelCaseKeepsEveryWord()
        {
            Assert.Equal(new[] { "Rounded", "Rectangle" }, "RoundedRectangle".SplitCamelCase());
            Assert.Equal(new[] { "Line", "Callout", "1", "Accent", "Bar" }, "LineCallout1AccentBar".SplitCamelCase());
        }

        [Fact]
        public void TextHelpersCountWordsBreakLinesAndKnowPunctuation()
        {
            Assert.Equal(2, "ab cd".CountWords());
            // Each of \r\n, \r and \n turns into exactly one space.
            Assert.Equal("a b c d", "a\r\nb\rc\nd".RemoveLineBreaks());
            Assert.Equal("a\nb", "  a  \n  b  ".TrimLines());
            // Index 2 is the ellipsis; on "so" index 2 is past the end and gives false.
            Assert.True("so…".HasPunctuationAt(2));
            Assert.False("so".HasPunctuationAt(2));
        }

        [Fact]
        public void PreferencesMemorySetGetDelete()
        {
            IPreferences prefs = new PreferencesMemory();
            // A missing key returns the given default.
            Assert.Equal(9, prefs.Get("count", 9));
            prefs.Set("count", 3);
            prefs.Set("shade", Shade.Dark.ToString());
            Assert.Equal(3, prefs.Get("count", 9));
            // The enum is stored as its name and parsed back by GetEnum.
            Assert.Equal(Shade.Dark, prefs.GetEnum("shade", Shade.Light));
            prefs.DeleteKey("count");
            Assert.False(prefs.HasKey("count"));
            // After DeleteKey the default comes back again.
            Assert.Equal(9, prefs.Get("count", 9));
        }

        [Fact]
        public void RegistryPreferencesSetGetDeleteOnTheRegistry()
        {
            // Mono's registry; a bool is stored as 0/1 through the registry's converter.
            var prefs = new PreferencesRegistry(new RegAccess(), @"Software\SlideProofTests\Preferences", PreferencesRegistry.REG_ROOTS_USER);
            // Writes under the current user's hive, so the values persist outside the test
            // process.
            prefs.Set("count", 3);
            prefs.Set("enabled", true);
            Assert.Equal(3, prefs.Get("count", 9));
            Assert.True(prefs.Get("enabled", false));
            // Reading the raw value confirms that true was stored as 1.
            Assert.Equal(1, new RegAccess().GetValue(RegRoot.CurrentUser, @"Software\SlideProofTests\Preferences", "enabled", 0));
            prefs.DeleteKey("count");
            Assert.False(prefs.HasKey("count"));
            Assert.Equal(9, prefs.Get("count", 9));
        }

        [Fact]
        public void ContainerFindsComponentsAndCommandsById()
        {
            var container = new Container();
            var component = new Component(container);
            int pinged = 0;
            // The command belongs to the component, and the component is then added to the
            // container, so CommandById has to search the components' commands.
            component.Commands.Add(new CommandPing(container, () => pinged++));
            container.Components.AddNode(component);

            Assert.Same(component, container.ComponentByType<Component>());
            var command = container.CommandById("CommandPing");
            Assert.IsType<CommandPing>(command);
            // Executing the found command runs the action given to CommandPing, which the count
            // then confirms.
            command.Execute(null);
            Assert.Equal(1, pinged);
            // An unknown id gives null rather than an exception.
            Assert.Null(container.CommandById("CommandNone"));
        }

        [Fact]
        public void ExecuteSwallowsOrRethrowsByMode()
        {
            // In the default mode the exception is swallowed and default(int), 0, is returned; the
            // return 1 gives the lambda an int result.
            Assert.Equal(0, Execute.Call(() => { throw new InvalidOperationException(); return 1; }));
            Assert.Equal(2, Execute.Call(() => 2));
            // FailAlways rethrows the original exception type.
            Assert.Throws<InvalidOperationException>(() => Execute.Call(() => { throw new InvalidOperationException(); }, Execute.Mode.FailAlways));
        }

        [Fact]
        public void LocalizedTextFallsBackToEnglishThenToId()
        {
            var database = Singleton<LocalizationDatabase>.Instance;
            // English has both ids and German only T_HELLO, which sets up the fallback steps
            // below.
            database.Add(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "<texts><language id='en'><text id='T_HELLO'>Hello</text><text id='T_ONLY_EN'>Only</text></language>" +
                "<language id='de'><text id='T_HELLO'>Hallo</text></language></texts>")));
            string before = database.Language;
            try
            {
                database.Language = "de";
                // German has the text, so it is used.
                Assert.Equal("Hallo", new LocalizedText("T_HELLO").ToString());
                // Missing in German, so the English text is used.
                Assert.Equal("Only", new LocalizedText("T_ONLY_EN").ToString());
                // Missing in both languages, so the id itself is returned.
                Assert.Equal("T_MISSING", new LocalizedText("T_MISSING").ToString());
            }
            finally
            {
                // The database is a shared singleton, so its language is restored for other tests.
                database.Language = before;
            }
        }
    }
}
