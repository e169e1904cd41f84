// PowerPoint's part, played on the host stand-in (stubs/Office): it loads the add-in as PowerPoint does, presses the
// ribbon controls named on the command line and prints what changed in the presentation.
// Usage: mono HostExample.exe [controlId ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

static class Program
{
    /// <summary>
    /// Always returns 0, even when a control is unknown or the start failed; the outcome is only
    /// printed.
    /// </summary>
    static int Main(string[] args)
    {
        var app = new Application();
        Presentation pres = app.Presentations.Add();
        Slide s1 = pres.Slides.Add(1, PpSlideLayout.ppLayoutTitleOnly);
        Shape box1 = s1.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 150, 200, 100);
        Shape box2 = s1.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 340, 180, 150, 120);
        Shape oval = s1.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 560, 130, 120, 120);
        box1.TextFrame.TextRange.Text = "First box";
        box2.TextFrame.TextRange.Text = "Second box";
        oval.Fill.ForeColor.RGB = 0x0000FF;
        Slide s2 = pres.Slides.Add(2, PpSlideLayout.ppLayoutBlank);
        s2.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 60, 420, 300, 40).TextFrame.TextRange.Text = "a note";

        var addin = new CalvaTia.Connect();
        Array custom = new object[0];
        // Set one millisecond early so that log lines stamped in the same millisecond as the start
        // still pass ReportStop's t >= started test.
        DateTime started = DateTime.Now.AddMilliseconds(-1);
        addin.OnConnection(app, ext_ConnectMode.ext_cm_Startup, addin, ref custom);
        // Container may be null after a failed start, so the count falls back to 0 instead of
        // throwing.
        int components = addin.Container == null ? 0 : addin.Container.Components.Items.Count();
        Console.WriteLine("OnConnection: {0} components; PptApi {1}; Ribbon {2}", components,
                          addin.PptApi == null ? "missing" : "ready", addin.Ribbon == null ? "missing" : "ready");
        ReportStop(started);
        addin.OnStartupComplete(ref custom);
        string xml = addin.GetCustomUI("Microsoft.PowerPoint.Presentation");
        var ribbonUi = new HostRibbonUI();
        addin.OnLoad(ribbonUi);
        addin.CTPFactoryAvailable(new HostCTPFactory());
        // Select() replaces the selection and Select(msoFalse) adds to it, so both boxes are
        // selected when a control runs.
        box1.Select();                                   // then the user selects the two boxes
        box2.Select(MsoTriState.msoFalse);

        // Maps each ribbon element that has both an id and an onAction to its callback name.
        // Grouping keeps the first of any duplicate ids, where ToDictionary alone would throw.
        // Empty XML gives an empty map, so every argument is reported as missing.
        Dictionary<string, string> actions = string.IsNullOrEmpty(xml) ? new Dictionary<string, string>()
            : XDocument.Parse(xml).Descendants().Where(el => el.Attribute("id") != null && el.Attribute("onAction") != null)
                .GroupBy(el => el.Attribute("id").Value).ToDictionary(g => g.Key, g => g.First().Attribute("onAction").Value);
        Console.WriteLine("GetCustomUI: {0} controls with an action: {1}", actions.Count, string.Join(" ", actions.Keys));

        foreach (string id in args)
        {
            string action;
            if (!actions.TryGetValue(id, out action)) { Console.WriteLine("{0}: no such control on the ribbon", id); continue; }
            var control = new HostRibbonControl(id);
            Dictionary<string, string> before = Snapshot(pres);
            // A toggle button is pressed by passing the opposite of the add-in's current pressed
            // state. Every other callback name goes through OnAction.
            if (action == "OnToggleAction") addin.OnToggleAction(control, !addin.OnGetPressed(control));
            else addin.OnAction(control);
            System.Threading.Thread.Sleep(1000);         // the user waits while the add-in's queued work runs
            // Work the add-in finishes after the one-second wait is missed here and shows up in
            // the next control's before snapshot instead.
            Dictionary<string, string> after = Snapshot(pres);
            // A key found in only one snapshot counts as a change, so an added shape prints as
            // (none) -> its description, and a deleted one the other way round.
            var changes = after.Keys.Union(before.Keys).Where(k => !before.ContainsKey(k) || !after.ContainsKey(k) || before[k] != after[k]).ToList();
            Console.WriteLine("{0} ({1}): {2}", id, action, changes.Count == 0 ? "no change" : changes.Count + " change(s)");
            foreach (string k in changes)
                Console.WriteLine("  {0}: {1} -> {2}", k, before.ContainsKey(k) ? before[k] : "(none)", after.ContainsKey(k) ? after[k] : "(none)");
        }

        addin.OnBeginShutdown(ref custom);
        addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        return 0;
    }

    /// <summary>Each layout's shape count; each shape of each slide: position, size, rotation and flips, text, fill, line weight and z-order position.</summary>
    static Dictionary<string, string> Snapshot(Presentation pres)
    {
        // Keys name the slide index and the shape name, so two shapes with the same name on one
        // slide share a key and the later one overwrites the earlier.
        var d = new Dictionary<string, string>();
        foreach (CustomLayout layout in pres.SlideMaster.CustomLayouts) d["layout '" + layout.Name + "'"] = layout.Shapes.Count + " shape(s)";
        foreach (Slide slide in pres.Slides)
            foreach (Shape sh in slide.Shapes)
                d[string.Format("slide {0} '{1}'", slide.SlideIndex, sh.Name)] = string.Format("({0:0.#}, {1:0.#}) {2:0.#}x{3:0.#} rot {6}{8}{9} text '{4}' fill {5} line {7} z {10}",
                    sh.Left, sh.Top, sh.Width, sh.Height, sh.HasTextFrame == MsoTriState.msoTrue ? sh.TextFrame.TextRange.Text : "",
                    sh.Fill.Visible == MsoTriState.msoTrue ? "#" + sh.Fill.ForeColor.RGB.ToString("X6") : "none", sh.Rotation, sh.Line.Weight,
                    sh.HorizontalFlip == MsoTriState.msoTrue ? " flipH" : "", sh.VerticalFlip == MsoTriState.msoTrue ? " flipV" : "", sh.ZOrderPosition);
        return d;
    }

    /// <summary>
    /// The add-in catches and logs a failed start step (under Mono, one that needs WPF); show it from the add-in's log.
    /// </summary>
    static void ReportStop(DateTime started)
    {
        if (MelmeTor.Application.Deployment.AppInfo.Product == null) { Console.WriteLine("The start stopped before its logger"); return; }
        string log = Path.Combine(MelmeTor.Application.Deployment.AppInfo.AppDataPath, "CalvaTia.log");
        if (!File.Exists(log)) return;
        List<string> lines = File.ReadAllLines(log).ToList();
        DateTime t;
        // Drops lines from earlier runs. Lines are skipped until the first one whose first 24
        // characters parse as a time at or after the start. Every line after that is kept,
        // timestamped or not.
        lines = lines.SkipWhile(l => !(l.Length > 24 && DateTime.TryParse(l.Substring(0, 24), out t) && t >= started)).ToList();
        // The first ERROR line that names a CalvaTia.SlideProof type is taken as the failed step.
        string step = lines.FirstOrDefault(l => l.Contains(" ERROR ") && l.Contains("CalvaTia.SlideProof."));
        // Collects each distinct WPF assembly that the log says could not be loaded, such as
        // WindowsFormsIntegration or System.Xaml.
        var wpf = lines.Select(l => Regex.Match(l, "Could not load file or assembly '(Presentation\\w+|WindowsFormsIntegration|System.Xaml)")).Where(m => m.Success)
                           .Select(m => m.Groups[1].Value).Distinct();
        // Nothing is printed without an error line, even when load failures were found.
        if (step == null) return;
        Console.WriteLine("The start stopped at {0}", step.Substring(step.IndexOf("CalvaTia.SlideProof.")));
        if (wpf.Any()) Console.WriteLine("  it needs {0}: WPF, which Mono lacks (log: {1})", string.Join(", ", wpf), log);
    }
}
