/*
 * Holds a string value tied to an XmlResource and raises Reload when it may need reloading. That
 * happens on every assignment to Value. It also happens when the resource reports a changed
 * dependency whose name occurs inside Value.
 */
using System;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Xml
{
    public class XmlResourceId : Base
    {
        #region construction

        public XmlResourceId( XmlResource resource )
        {
            // The subscription is never removed here, so the resource keeps this object reachable
            // for as long as the resource lives.
            resource.DependenciesChanged += resource_DependenciesChanged;
        }

        #endregion

        #region properties
        #region property Value
        private string _Value;
        public string Value
        {
            get { return this._Value; }
            set 
            { 
                // Reload is raised on every set, even when the new value equals the old one.
                this._Value = value;
                this.OnValueChanged();
            }
        }
        #endregion
        #endregion
        #region events

        public event EventHandler Reload;

        private void resource_DependenciesChanged( object sender, XmlResource.DependenciesChangedArgs e )
        {
            // A plain substring test: Value "styles/base.xml" reacts to a dependency named
            // "base.xml". A null or empty Value never reacts.
            if ( !string.IsNullOrEmpty( this.Value ) && this.Value.Contains( e.Name ) )
            {
                this.OnValueChanged();
            }
        }

        private void OnValueChanged()
        {
            if ( this.Reload != null )
            {
                this.Reload( this, null );
            }
        }
        #endregion
    }
}
