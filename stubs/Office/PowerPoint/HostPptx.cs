// Stand-in for the host (PowerPoint), not the real interop: opens a .pptx (an Open XML package) as far as the
// add-in's own resource presentations need: the slide size, the masters with their layouts (name and kind), the
// slides with their layout, and on each of these sheets the shapes and groups with name, visibility, position,
// size, preset geometry, placeholder type, paragraph text and tags. Everything else in the package is not read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal sealed class HostPptx
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace Rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const float Emu = 12700f;
        private static readonly Dictionary<string, MsoAutoShapeType> Geometries = new Dictionary<string, MsoAutoShapeType>
        {
            { "rect", MsoAutoShapeType.msoShapeRectangle }, { "ellipse", MsoAutoShapeType.msoShapeOval }, { "pie", MsoAutoShapeType.msoShapePie }
        };
        private static readonly Dictionary<string, PpPlaceholderType> Placeholders = new Dictionary<string, PpPlaceholderType>
        {
            { "title", PpPlaceholderType.ppPlaceholderTitle }, { "ctrTitle", PpPlaceholderType.ppPlaceholderCenterTitle }, { "body", PpPlaceholderType.ppPlaceholderBody }
        };

        private readonly ZipArchive zip;

        private HostPptx(ZipArchive zip)
        {
            this.zip = zip;
        }

        internal static bool IsPackage(string path)
        {
            using (var file = File.OpenRead(path))
                return file.ReadByte() == 'P' && file.ReadByte() == 'K';
        }

        internal static Presentation Read(string path, Application application)
        {
            using (var zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
                return new HostPptx(zip).Read(application);
        }

        private Presentation Read(Application application)
        {
            var presentation = new Presentation(new Bag(), application);
            string main = Target("", "officeDocument");
            XElement root = Xml(main);
            XElement size = root.Element(P + "sldSz");
            if (size != null)
            {
                presentation.State.Child("PageSetup")["SlideWidth"] = (float)size.Attribute("cx") / Emu;
                presentation.State.Child("PageSetup")["SlideHeight"] = (float)size.Attribute("cy") / Emu;
            }
            var layouts = new Dictionary<string, CustomLayout>();
            foreach (XElement masterId in root.Elements(P + "sldMasterIdLst").Elements())
            {
                string masterPart = Resolve(main, masterId);
                XElement master = Xml(masterPart);
                Master sheet = presentation.Designs.Add((string)master.Element(P + "cSld").Attribute("name") ?? "Office Theme").SlideMaster;
                ReadShapes(masterPart, master, sheet);
                foreach (XElement layoutId in master.Elements(P + "sldLayoutIdLst").Elements())
                {
                    string layoutPart = Resolve(masterPart, layoutId);
                    XElement layout = Xml(layoutPart);
                    string kind = (string)layout.Attribute("type");
                    // Only blank and title-only layouts keep their kind. All others, including
                    // title and two-content layouts, become custom here, while PowerPoint tells
                    // those built-in kinds apart.
                    Bag bag = presentation.NewLayoutBag((string)layout.Element(P + "cSld").Attribute("name") ?? "",
                        kind == "blank" ? PpSlideLayout.ppLayoutBlank : kind == "titleOnly" ? PpSlideLayout.ppLayoutTitleOnly : PpSlideLayout.ppLayoutCustom);
                    sheet.CustomLayouts.Insert(-1, bag);
                    layouts[layoutPart] = CustomLayout.Of(bag, sheet);
                    ReadShapes(layoutPart, layout, layouts[layoutPart]);
                }
            }
            foreach (XElement slideId in root.Elements(P + "sldIdLst").Elements())
            {
                string slidePart = Resolve(main, slideId);
                Bag bag = presentation.NewSlideBag(new Bag());
                bag["LayoutKey"] = layouts[Target(slidePart, "slideLayout")].Key;
                presentation.State.List("Slides").Add(bag);
                ReadShapes(slidePart, Xml(slidePart), Slide.Of(bag, presentation));
            }
            return presentation;
        }

        private void ReadShapes(string part, XElement sheetXml, HostSheet sheet)
        {
            XElement tree = sheetXml.Element(P + "cSld").Element(P + "spTree");
            sheet.ShapeBags.AddRange(ReadShapes(part, tree, sheet, new[] { 0f, 0f, 1 / Emu, 1 / Emu }));
        }

        /// <summary>The shapes and groups of a tree; map turns the tree's EMU into points (offset x, y and scale x, y).</summary>
        private List<Bag> ReadShapes(string part, XElement tree, HostSheet sheet, float[] map)
        {
            // Pictures, connectors and graphic frames such as tables and charts are left out, so a
            // sheet here can have fewer shapes than PowerPoint shows for the same file.
            return tree.Elements().Where(e => e.Name == P + "sp" || e.Name == P + "grpSp").Select(e => ReadShape(part, e, sheet, map)).ToList();
        }

        private Bag ReadShape(string part, XElement element, HostSheet sheet, float[] map)
        {
            bool group = element.Name == P + "grpSp";
            XElement names = element.Elements().First();
            XElement info = names.Element(P + "cNvPr");
            XElement ph = names.Elements(P + "nvPr").Elements(P + "ph").FirstOrDefault();
            XElement xfrm = element.Elements().ElementAt(1).Element(A + "xfrm");
            // A shape with no transform of its own gets a zero box here, while PowerPoint places
            // such a placeholder where its layout or master placeholder is.
            float[] box = xfrm == null ? new float[4] : Box(xfrm.Element(A + "off"), xfrm.Element(A + "ext"), map);
            MsoShapeType type = group ? MsoShapeType.msoGroup : ph != null ? MsoShapeType.msoPlaceholder
                : (bool?)names.Element(P + "cNvSpPr").Attribute("txBox") == true ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape;
            Bag bag = sheet.NewShape(type, "", box[0], box[1], box[2], box[3]);
            bag["Name"] = (string)info.Attribute("name") ?? "";
            if ((bool?)info.Attribute("hidden") == true) bag["Visible"] = MsoTriState.msoFalse;
            if (ph != null)
            {
                PpPlaceholderType placeholder;
                // Only title, centred title and body keep their kind. Every other placeholder,
                // such as subtitle, date, footer or slide number, is read as an object placeholder
                // here, while PowerPoint reports its own type.
                bag["Placeholder"] = new Bag { { "Type", Placeholders.TryGetValue((string)ph.Attribute("type") ?? "", out placeholder) ? placeholder : PpPlaceholderType.ppPlaceholderObject } };
            }
            foreach (XElement tags in names.Elements(P + "nvPr").Elements(P + "custDataLst").Elements(P + "tags"))
                foreach (XElement tag in Xml(Resolve(part, tags)).Elements(P + "tag"))
                    bag.Child("Tags").List("Items").Add(new Bag { { "Name", ((string)tag.Attribute("name")).ToUpperInvariant() }, { "Value", (string)tag.Attribute("val") } });
            if (group)
            {
                XElement from = xfrm.Element(A + "chOff"), extent = xfrm.Element(A + "chExt");
                float scaleX = (float)xfrm.Element(A + "ext").Attribute("cx") / (float)extent.Attribute("cx") * map[2];
                float scaleY = (float)xfrm.Element(A + "ext").Attribute("cy") / (float)extent.Attribute("cy") * map[3];
                var items = ReadShapes(part, element, sheet, new[] { box[0] - (float)from.Attribute("x") * scaleX, box[1] - (float)from.Attribute("y") * scaleY, scaleX, scaleY });
                foreach (string key in new[] { "Left", "Top", "Width", "Height" }) bag.Remove(key);
                bag["Items"] = items;
                return bag;
            }
            XElement geometry = element.Elements(P + "spPr").Elements(A + "prstGeom").FirstOrDefault();
            MsoAutoShapeType shapeType;
            // Only rectangle, oval and pie get a shape type. Any other preset, such as a rounded
            // rectangle, reads as not primitive here, unlike PowerPoint, which reports that
            // preset's own type.
            bag["AutoShapeType"] = geometry != null && Geometries.TryGetValue((string)geometry.Attribute("prst"), out shapeType) ? shapeType : MsoAutoShapeType.msoShapeNotPrimitive;
            bag["HasTextFrame"] = MsoTriState.msoTrue;
            string text = string.Join("\r", element.Elements(P + "txBody").Elements(A + "p").Select(p =>
                string.Concat(p.Elements().Select(run => run.Name == A + "br" ? "\v" : (string)run.Element(A + "t") ?? ""))));
            new TextModel(bag.Child("Text")).Replace(0, 0, text);
            return bag;
        }

        private static float[] Box(XElement offset, XElement extent, float[] map)
        {
            return new[]
            {
                map[0] + (float)offset.Attribute("x") * map[2], map[1] + (float)offset.Attribute("y") * map[3],
                (float)extent.Attribute("cx") * map[2], (float)extent.Attribute("cy") * map[3]
            };
        }

        private XElement Xml(string part)
        {
            ZipArchiveEntry entry = zip.GetEntry(part);
            if (entry == null) throw new InvalidDataException("The package has no part " + part + ".");
            using (Stream stream = entry.Open())
                return XDocument.Load(stream).Root;
        }

        /// <summary>The relationships of a part ("" for the package).</summary>
        private IEnumerable<XElement> Relationships(string part)
        {
            string folder = part.Contains('/') ? part.Substring(0, part.LastIndexOf('/') + 1) : "";
            return Xml(folder + "_rels/" + part.Substring(folder.Length) + ".rels").Elements(Rels + "Relationship");
        }

        private static string TargetOf(string part, XElement relationship)
        {
            return new Uri(new Uri("http://package/" + part), (string)relationship.Attribute("Target")).AbsolutePath.TrimStart('/');
        }

        /// <summary>The part that an element's r:id names.</summary>
        private string Resolve(string part, XElement element)
        {
            string id = (string)element.Attribute(R + "id");
            return TargetOf(part, Relationships(part).First(r => (string)r.Attribute("Id") == id));
        }

        /// <summary>The part of the first relationship of the given kind.</summary>
        private string Target(string part, string kind)
        {
            return TargetOf(part, Relationships(part).First(r => ((string)r.Attribute("Type")).EndsWith("/" + kind)));
        }
    }
}
