/*
 * Extension methods that stamp and check a "Version" attribute on an XDocument's first element.
 * AppendCurrentVersion writes the running application's version text. IsCurrentVersion parses the
 * stored attribute and compares it with the running assembly version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Xml
{
    public static class XDocumentExtensions
    {
        #region constants
        public static readonly string ATTRIBUTE_NAME_VERSION = "Version";
        #endregion

        #region checks
        /// <summary>
        /// Returns false for a null document or one without elements. Otherwise it reads the
        /// Version attribute of the first element, parses it with VersionUtils.ParseVersion and
        /// compares the result with the running assembly version.
        /// </summary>
        public static bool IsCurrentVersion( this XDocument doc ) 
        {
            if ( doc.IsNull() )
            {
                return false;
            }

            if ( !doc.Elements().Any() )
            {
                return false;
            }

            var firstElement = doc.Elements().First();

            string currentVersionAttribute = firstElement.AttributeString( XDocumentExtensions.ATTRIBUTE_NAME_VERSION 
			); 

            return AppInfo.CurrentVersion.AssemblyVersion == MelmeTor.Application.Deployment.VersionUtils.ParseVersion( 
                currentVersionAttribute );
        }
        #endregion

        #region operations

        public static void AppendCurrentVersion( this XDocument doc )
        {
            AppendVersion( doc, AppInfo.CurrentVersion.VersionText );
        }

        /// <summary>
        /// The document must have a root element, since First throws on an empty sequence. Any
        /// existing Version attribute is removed first, so the call replaces the value rather than
        /// adding a second attribute.
        /// </summary>
        public static void AppendVersion( this XDocument doc, string value )
        {
            var first = doc.Elements().First();
            if ( first.HasAttribute( XDocumentExtensions.ATTRIBUTE_NAME_VERSION ) )
            {
                first.Attribute( XDocumentExtensions.ATTRIBUTE_NAME_VERSION ).Remove();
            }
            first.AddAttribute( XDocumentExtensions.ATTRIBUTE_NAME_VERSION, value ); 
        }
        #endregion
    }
}
