/*
 * Turns command and icon IDs into bitmaps. An ID is resolved to a resource name through
 * IconMappings, with the current Prefix inserted, and that name indexes the Bitmaps cache. The
 * cache is built with LoadImageByResourceName, which reads the bitmap from the container's
 * Resources component.
 */
using System.Drawing;
using MelmeTor.Application.Resources;
using MelmeTor.Model;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor.Serialization.Xml;
using MelmeTor.Patterns;

namespace CalvaTia.Ribbon.Models
{
    public class IconLoader : IIconLoader
    {
        private string prefix;
        private Container container;
        private IconMappings mappings;
        private Cache<string, Bitmap> bitmaps;

        public IconLoader(Container container)
        {
            Container = container;
            // Prefix starts empty, so resource names carry no caller prefix unless a caller sets
            // one.
            Prefix = string.Empty;
            Mappings = IconMappings.Create(Container);
            // The lookups below only index this cache by resource name; LoadImageByResourceName is
            // the loader it is built with.
            Bitmaps = new Cache<string, Bitmap>(LoadImageByResourceName);
        }

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        public Container Container
        {
            get { return container; }
            set { container = value; }
        }

        public IconMappings Mappings
        {
            get { return mappings; }
            set { mappings = value; }
        }

        public Cache<string, Bitmap> Bitmaps
        {
            get { return bitmaps; }
            set { bitmaps = value; }
        }

        public Bitmap LoadBitmap(string id)
        {
            return Bitmaps[IdToIcon(new IconId(id))];
        }

        public Bitmap LoadBitmapById(IconId id, CommandPath.IconSize size)
        {
            // The empty IconId yields null without touching the cache or the mappings.
            if (!id.Equals(IconId.Empty))
            {
                return Bitmaps[Mappings.IDToIcon(id.Id, Prefix, size)];
            }

            return null;
        }

        private string IdToIcon(IconId id)
        {
            var commandPath = new CommandPath(id.Id);
            // Without a configuration part the command ID alone is looked up; with one,
            // configuration "A" and command "B" give the lookup ID "A_B". The size always comes
            // from the parsed path.
            if(string.IsNullOrEmpty(commandPath.Configuration))
            {
                return Mappings.IDToIcon(commandPath.CommandId, Prefix, commandPath.Size);
            }
            return Mappings.IDToIcon(commandPath.Configuration + "_" + commandPath.CommandId, Prefix, commandPath.Size);
        }

        public Bitmap LoadImageByResourceName(string resource)
        {
            // The Resources component is looked up from the container on every load.
            return Container.ComponentByType<MelmeTor.Application.Resources.Resources>().LoadBitmap(resource);
        }
    }
}
