/*
 * Holds XML as text in an observable DocObj<string>; the second constructor serializes an
 * XDocument into it.
 */
using MelmeTor.Model;
using MelmeTor;

using System.Xml.Linq;

namespace CalvaTia.TemplateChanger.Models
{
    public class XDocumentString : Base
    {
        #region Constructors
        public XDocumentString(Container container) : base(container)
        {
            Xml = new DocObj<string>(container);
        }

        public XDocumentString(Container container, XDocument xml) : this(container)
        {
            // XDocument.ToString writes indented XML without the XML declaration.
            Xml.Value = xml.ToString();
        }
        #endregion

        #region Properties
        public DocObj<string> Xml { get; set; }
        #endregion
    }

}
