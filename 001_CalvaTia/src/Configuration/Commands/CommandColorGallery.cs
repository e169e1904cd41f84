/*
 * A menu command that also serves a gallery of color items, addressed by index. The gallery reads
 * ItemCount, ItemId and ItemImage, and selecting an item calls ExecuteCommand. The command counts
 * as executable when any of its sub-commands or gallery items can execute. Execution is further
 * gated by a condition on the currently selected shapes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CalvaTia.Colors.Commands;
using CalvaTia.PptApi.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Configuration.Commands
{
    public class CommandColorGallery : CommandMenu
    {
        #region construction

        public CommandColorGallery( Container container, LocalizedText title ) :
            base( container,
                  title,
                  title.TitleToIconId() )
        {
            this.Items = new List<CommandColorBase>();
            // Wraps the single selected-shapes condition as a one-element array for
            // ExecuteConditions.
            this.ExecuteConditions = new SelectedShapesCondition( this.Container, this ).ToScalarArray();
        }
        #endregion

        public override bool CanExecute( object value )
        {
            // Checks the menu's own commands first, then the gallery items; Any stops at the first
            // that can execute.
            return this.Commands.Concat( this.Items ).Any( a => a.CanExecute( value ) ); 
        }

        public int ItemCount()
        {
            return this.Items.Count;
        }

        public string ItemId( int index )
        {
            // Identifiers are the title's text followed by the index, so index 2 under title
            // "Border" gives "Border2".
            return string.Format( "{0}{1}", this.Title, index );
        }

        public System.Drawing.Bitmap ItemImage( int index )
        {
            return this.Items[ index ].Icon;
        }

        #region properties

        /// <summary>
        /// Dynamically added items (for instance other borderwidths
        /// </summary>
        #region property private List<CommandColorBase> Items
        private List<CommandColorBase> _Items;
        public List<CommandColorBase> Items
        {
            get { return this._Items; }
            private set { this._Items = value; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Selecting an item only marks it checked, and only if it can execute with a null
        /// argument; an index outside Items throws.
        /// </summary>
        public void ExecuteCommand( int index )
        {
            if ( this.Items.ElementAt( index ).CanExecute( null ) )
            {
                this.Items.ElementAt( index ).IsChecked = true;
            }
        }
    }
}
