/*
 * Sets up one customer's colour palette and ribbon. A fixed colour list feeds the palette and the
 * colour-picker galleries for font, line and fill colour. For each picker, one modifier swaps the
 * existing colour button for a generated button, and another inserts a separator and gallery, or
 * only a gallery for fill, into the group whose id equals the command id. A prebuilt SlideProof
 * group is then inserted after the fill-colour group, and two preferences set the thumbnail offset
 * and the focus-current-slide flag. The static helpers build the customUI elements those modifiers
 * insert.
 */
using System.Linq;
using System.Xml.Linq;

using CalvaTia.Common.Models;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Modifiers;
using CalvaTia.Ribbon.Models;
using MelmeTor;
using MelmeTor.Application.Commands;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Math;

namespace CalvaTia.Configuration.Solmerix
{
    /// <summary>
    /// The customer configuration of Solmerix.
    /// </summary>
    public class Solmerix : Configuration
    {
        /// <summary>
        /// The standard colors for the ribbon color-command-button galleries.
        /// </summary>
        private static readonly Color[] STANDARD_COLORS = new Color[]
        {
            new Color(0xFF000000u),
            new Color(0xFF003C71u),
            new Color(0xFFCCD8E3u),
            new Color(0xFF99B1C6u),
            new Color(0xFF668AAAu),
            new Color(0xFF8B9295u),
            new Color(0xFFE8E9EAu),
            new Color(0xFFD1D3D5u),
            new Color(0xFFB9BEBFu),
            new Color(0xFF00B9E4u),
            new Color(0xFF54B9B1u),
            new Color(0xFF6B8527u),
            new Color(0xFF39B28Du),
            new Color(0xFFADA416u),
            new Color(0xFFA6C54Cu),
            new Color(0xFF76C044u),
            new Color(0xFFEE7D23u),
            new Color(0xFFBF0D0Du),
            new Color(0xFFFFC229u),
            new Color(0xFF6B8527u),
            new Color(0xFFFFFFFFu),
        };

        /// <summary>
        /// This is parsed once, when the class is first used. string.Format puts the customUI
        /// namespace into {0}, so the group and its children all carry that namespace. Doubled
        /// quotes are escapes inside the verbatim string, and any literal brace added to this
        /// markup would have to be doubled for string.Format. The group holds a gallery whose
        /// items, labels and counts come from callbacks, a separator, and a go-to-slide button.
        /// </summary>
        private static readonly XElement _RIBBON_GROUP_SLIDEPROOF_ELEMENT_GROUP = XElement.Parse(string.Format(@"
            <group xmlns=""{0}"" id=""groupSlideProof"" getVisible=""EvvotixCore3_OverrideTrueByPreference"">
                <gallery id=""galleryIndex"" imageMso=""Gallery"" size=""normal"" columns=""2"" itemHeight=""32"" itemWidth=""88"" itemImageHeight=""28"" itemImageWidth=""84"" itemTextPosition=""hide"" getItemID=""EvvotixCore_GetID"" getItemLabel=""EvvotixCore_GetLabel"" getItemImageMso=""EvvotixCore_GetImageMso"" getItemScreentip=""EvvotixCore_GetLabel"" getItemSupertip=""EvvotixCore_GetSupertip"" getItemEnabled=""EvvotixCore_GetItemEnabled"" getColumns=""EvvotixCore_GetStyleColumnCount"" getRepresentsCount=""EvvotixCore_GetCustomLayoutCount"" onAction=""OnGalleryAction"" />
                <separator id=""separatorIndex"" />
                <button id=""buttonNavigate"" label=""Go to slide"" screentip=""Go to slide"" supertip=""Move the cursor to the specified slide"" size=""normal"" getVisible=""EvvotixCore3_OverrideFalseByPreference"" imageMso=""TransparencyAssignGallery"" onAction=""OnButtonClickToGoToSlide"" />
            </group>", RibbonXmlUtils.NAMESPACE_CUSTOMUI));

        /// <summary>
        /// Initializes a new instance of the <see cref="Solmerix"/> class.
        /// </summary>
        /// <param name="container">The such-called container. This has a strong component-specific character.</param>
        public Solmerix(Container container)
            : base(container)
        {
            // The entries come in picker-then-modifier pairs, one pair per colour. The Replace
            // finds a customUI button by its BUTTON_ID_* id, and the Insert targets the group
            // whose id equals the COMMAND_ID_* constant. Fill colour passes false where font and
            // line pass true, and gets a gallery with no separator. The last modifier finds the
            // fill-colour group again, so the SlideProof group lands only where that group exists.
            this.Items.AddRange(new IConfigurator[]
            {
                new SetPaletteColors(STANDARD_COLORS, Enumerable.Empty<Color>(), Enumerable.Empty<Color>()),
                new AddCommandGalleryColorPicker(RibbonIdConstants.COMMAND_ID_SET_FONT_COLOR, RibbonIdConstants.TAB_ID_FORMAT, true, STANDARD_COLORS),
                new AddRibbonModifier(new IRibbonModifier[]
                {
                    new RibbonModifierReplace(new XElementFinderByName("button", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.BUTTON_ID_FONT_COLOR)), RibbonButton(RibbonIdConstants.COMMAND_ID_SET_FONT_COLOR, RibbonIdConstants.GROUP_FONT_ID)),
                    new RibbonModifierInsert(new XElementFinderByName("group", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.COMMAND_ID_SET_FONT_COLOR)), RibbonSeparator(new CommandPath(RibbonIdConstants.COMMAND_ID_SET_FONT_COLOR, RibbonIdConstants.COMMAND_PATH_FONT_COLOR), RibbonIdConstants.RIBBON_SCREEN_TIP_TEXT_COLOR), RibbonGallery(RibbonIdConstants.GALLERY_ID_FONT_COLOR))
                }),
                new AddCommandGalleryColorPicker(RibbonIdConstants.COMMAND_ID_SET_LINE_COLOR, RibbonIdConstants.PICKER_PARENT_ID_LINE_COLOR, true, STANDARD_COLORS),
                new AddRibbonModifier(new IRibbonModifier[]
                {
                    new RibbonModifierReplace(new XElementFinderByName("button", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.BUTTON_ID_LINE_COLOR)), RibbonButton(RibbonIdConstants.COMMAND_ID_SET_LINE_COLOR, RibbonIdConstants.GROUP_LINE_ID)),
                    new RibbonModifierInsert(new XElementFinderByName("group", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.COMMAND_ID_SET_LINE_COLOR)), RibbonSeparator(new CommandPath(RibbonIdConstants.COMMAND_ID_SET_LINE_COLOR, RibbonIdConstants.COMMAND_PATH_LINE_COLOR), RibbonIdConstants.RIBBON_SCREEN_TIP_LINE_COLOR), RibbonGallery(RibbonIdConstants.GALLERY_ID_LINE_COLOR))
                }),
                new AddCommandGalleryColorPicker(RibbonIdConstants.COMMAND_ID_SET_FILL_COLOR, RibbonIdConstants.PICKER_PARENT_ID_FILL_COLOR, false, STANDARD_COLORS),
                new AddRibbonModifier(new IRibbonModifier[]
                {
                    new RibbonModifierReplace(new XElementFinderByName("button", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.BUTTON_ID_FILL_COLOR)), RibbonButton(RibbonIdConstants.COMMAND_ID_SET_FILL_COLOR, RibbonIdConstants.GROUP_QUICKSTYLE_ID)),
                    new RibbonModifierInsert(new XElementFinderByName("group", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.COMMAND_ID_SET_FILL_COLOR)), RibbonGallery(RibbonIdConstants.GALLERY_ID_FILL_COLOR))
                }),
                new AddRibbonModifier(new []
                {
                    new RibbonModifierInsertAfter(new XElementFinderByName("group", namespaceName: RibbonXmlUtils.NAMESPACE_CUSTOMUI, attributeNamePredicates: new XElementAttributePredicate("id", RibbonIdConstants.COMMAND_ID_SET_FILL_COLOR)), _RIBBON_GROUP_SLIDEPROOF_ELEMENT_GROUP)
                }),
                new SetPreference<RectF>(container, CalvaTia.Library.Models.ThumbnailPositioning.PREFERENCE_KEY_THUMBNAIL_OFFSET, new RectF(19.75f, 99.875f, 680.5f, 402.625f)),
                new SetPreference<bool>(container, CalvaTia.Proofing.ProofingPreferences.PREFERENCE_FOCUS_CURRENT_SLIDE, false, true),
            });
        }

        /// <summary>
        /// Builds a placeholder button: id is the command id, and both label and insertAfterMso
        /// take the assignment id. The values are spliced into XML text, so an id containing a
        /// quote, ampersand or angle bracket would make XElement.Parse throw.
        /// </summary>
        private static XElement RibbonButton(string id, string assignmentId)
        {
            return XElement.Parse(string.Format(@"
                <button
                    xmlns=""{0}""
                    id=""{1}""
                    label=""{2}""
                    insertAfterMso=""{2}""
                    getVisible=""EvvotixCore3_OverrideFalseByPreference""
                />", RibbonXmlUtils.NAMESPACE_CUSTOMUI, id, assignmentId));
        }

        /// <summary>
        /// Builds a separator whose id comes from the command path. It has a label and horizontal
        /// box style, but showLabel is false, so the label is set without being shown.
        /// </summary>
        private static XElement RibbonSeparator(CommandPath redirectionCommandPath, string label)
        {
            // Combining the namespace with the element name puts the separator in the same
            // customUI namespace as the parsed elements, which is the namespace the finders
            // search.
            XElement result = new XElement(RibbonXmlUtils.NAMESPACE_CUSTOMUI + RibbonXmlUtils.ELEMENT_NAME_SEPARATOR);
            result.AddAttribute(RibbonXmlUtils.ATTRIBUTE_NAME_ID, redirectionCommandPath);
            result.AddAttribute(RibbonXmlUtils.ATTRIBUTE_NAME_LABEL, label);
            result.AddAttribute(RibbonXmlUtils.ATTRIBUTE_NAME_BOX_STYLE, RibbonXmlUtils.ATTRIBUTE_VALUE_BOX_STATE_HORIZONTAL);
            result.AddAttribute(RibbonXmlUtils.ATTRIBUTE_NAME_SHOW_LABEL, "false");
            return result;
        }

        /// <summary>
        /// Used for all three pickers; the inserted galleries differ only in the GALLERY_ID_* value
        /// passed here.
        /// </summary>
        private static XElement RibbonGallery(string redirectionId)
        {
            // Produces a gallery element, carrying only an id.
            XElement result = new XElement(RibbonXmlUtils.NAMESPACE_CUSTOMUI + "gallery");
            result.AddAttribute(RibbonXmlUtils.ATTRIBUTE_NAME_ID, redirectionId);
            return result;
        }
    }
}
