/*
 * Builds the information branch of the builder tree: five child nodes for title, author, producer,
 * creation date and tags, plus a task that fills them from an open PowerPoint presentation. The
 * constructor creates the children with empty text or the current time. CreateTasks returns an
 * Invoke task whose action later overwrites those values from the first slide and the built-in
 * document properties. Each child carries its constant as Tag, and the task finds children by
 * comparing Name with the same constants.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StringDictionary;
using MelmeTor.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using MelmeTor.Application.Localization;
using StringConstant = CalvaTia.StringDictionary.StringConstant;

namespace CalvaTia.Builder.Models
{
	public class BuilderNodeInformation : BuilderNodeBase
	{
		public BuilderNodeInformation(Container container,string id ) : base(container,id)
		{
			Children.AddRange(  new TreeNode[]
				{ 
					CreateTreeNodeString( StringConstant.TitleName ),
                    CreateTreeNodeString( StringConstant.AuthorName ),
                    CreateTreeNodeString( StringConstant.ProducerName ),
                    CreateTreeNodeDate(   StringConstant.CreationDateName ),
                    CreateTreeNodeString( StringConstant.TagsName ),
				} );
		}

		public TreeNodeString CreateTreeNodeString(string name) 
		{
			// The description and the display name both come from templates filled with the
			// Information section and the field name, and the value stays empty until the task's
			// action runs.
			return new TreeNodeString(
				Container ,
				new LocalizedText(string.Format( StringConstant.TreeDescriptionTemplate, StringConstant.Information, name )),
				new LocalizedText(string.Format( StringConstant.TreeNameTemplate, StringConstant.Information, name )),
				new DocObj<string>(Container, string.Empty) 
                ) { Tag = name };
		}

		public TreeNodeData CreateTreeNodeDate(string name)
		{
			// The date node starts at DateTime.Now, so it shows the build time until the
			// CreateTasks action replaces it with the stored creation date.
			return new TreeNodeData(Container,
				new LocalizedText(string.Format( StringConstant.TreeDescriptionTemplate, StringConstant.Information, name )),
				new LocalizedText(string.Format( StringConstant.TreeNameTemplate, StringConstant.Information, name ))
                , new DocObj<System.DateTime>(Container, System.DateTime.Now)) { Tag = name };
		}

		public TaskBase CreateTasks(Presentation presentation)
		{
			return new Invoke(Container, () =>
			   {
				   Children.FirstOrDefault( node => node.Name == StringConstant.TitleName )
					       .GetCast<TreeNodeString>()
					       .Data.Value = presentation.Slides[1].Shapes.Placeholders
					                                 .Cast<Shape>()
					                                 .Where(shape => shape.HasTextFrame.ToBool())
					                                 .GetFirstText();
				   // Joins author and company with a comma, so author A and company B give "A, B";
				   // an empty company still leaves the trailing ", ".
				   Children.FirstOrDefault( node => node.Name == StringConstant.AuthorName )
					       .GetCast<TreeNodeString>()
					       .Data.Value = presentation.BuiltInDocumentProperties[StringConstant.AuthorName].Value + ", " + presentation.BuiltInDocumentProperties[StringConstant.CompanyName].Value;
				   Children.FirstOrDefault( node => node.Name == StringConstant.ProducerName )
					       .GetCast<TreeNodeString>()
					       .Data.Value = presentation.BuiltInDocumentProperties[StringConstant.LastAuthorName].Value;
				   Children.FirstOrDefault( node => node.Name == StringConstant.CreationDateName )
					       .GetCast<TreeNodeData>()
					       .GetCast<DocObj<System.DateTime>>()
					       .Value = presentation.BuiltInDocumentProperties[StringConstant.CreationDateName].Value;
				   Children.FirstOrDefault( node => node.Name == StringConstant.TagsName )
					       .GetCast<TreeNodeString>()
					       .Data.Value = presentation.BuiltInDocumentProperties[StringConstant.TagsName].Value;
			   } );
		}
	}
}
