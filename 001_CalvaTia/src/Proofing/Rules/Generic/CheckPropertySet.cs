using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Logging;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Checks the specified warning code with specified value and applies specific value until the rule is proof.
	/// </summary>
	public class CheckPropertySet : MelmeTor.Model.Base, IResource
	{
		private bool _runOnce;

		/// <summary>
		/// Set by Init and cleared by Exit, so that a run-once setting is applied on one Init and
		/// restored on the following Exit only.
		/// </summary>
		private bool _applied;
		
		private string _warningCode;
		
		private string _path;

		private string _type;

		private object _value;

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckPropertySet"/> class.
		/// </summary>
		/// <param name="container">
		/// The container. 
		/// </param>
		public CheckPropertySet(Container container)
			: base(container)
		{
			this.RunOnce = true;
		}

		/// <summary>
		/// Sets either single run or always when is necessary to check rule (do not use across slides!).
		/// </summary>
		[SerializeAttribute(Default = true)]
		public bool RunOnce
		{
			get
			{
				return _runOnce;
			}
			set
			{
				_runOnce = value;
			}
		}

		/// <summary>
		/// Gets or sets the warning code that will be checked.
		/// </summary>
		[SerializeAttribute(IsMandatory = true)]
		public string WarningCode
		{
			get
			{
				return _warningCode;
			}
			set
			{
				_warningCode = value;
			}
		}

		/// <summary>
		/// Gets or sets the path to property. Separate child properties of specified object by dot.
		/// </summary>
		[SerializeAttribute(IsMandatory = true)]
		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of rule value.
		/// </summary>
		[SerializeAttribute(Default = "Object")]
		public string Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Gets or sets the value filter to be used.
		/// </summary>
		[SerializeAttributeOrElement(ModeMethod = "ParseMode", IsMandatory = true, ParseMethod = "ParseValue")]
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		
		/// <summary>
		/// This method parses given value.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <returns>
		/// Return parsed object.
		/// </returns>
		public object ParseValue(string value)
		{
			// For inline types a null attribute value stays null; otherwise the text is
			// deserialized as the type named by Type.
			return !IsSerializeInline() || value != null
			               ? XmlSerializer.FromString(value, Container, Singleton<ClassLoader>.Instance.TypeByString(Type))
			               : null;
		}

		/// <summary>
		/// This method determines the serialization mode for the object.
		/// </summary>
		/// <returns>
		/// Return the serialization mode (Attribute or Element).
		/// </returns>
		public SerializeAttributeOrElementAttribute.Mode ParseMode()
		{
			return IsSerializeInline()
			       	? SerializeAttributeOrElementAttribute.Mode.Attribute
			       	: SerializeAttributeOrElementAttribute.Mode.Element;
		}

		private bool IsSerializeInline()
		{
			return XmlSerializer.SerializeInline(Singleton<ClassLoader>.Instance.TypeByString(Type));
		}

		private object _originalValue;

		/// <summary>
		/// Gets or sets the original value of property.
		/// </summary>
		[SerializeAttributeOrElement(ParseMethod = "ParseValue", ModeMethod = "ParseMode")]
		public object OriginalValue
		{
			get
			{
				return _originalValue;
			}
			set
			{
				_originalValue = value;
			}
		}

		#region Implementation of IResource

		/// <summary>
		/// Captures the current property value, then writes Value into every processor with a
		/// matching warning code.
		/// </summary>
		public void Init(object context)
		{
		    var root = context as TreeNode;
		    
			foreach (var processor in FindProcessorsOf(root))
			{
				// Properties without a serialization attribute, and all of them when RunOnce is off,
				// are rewritten on every Init; serialized ones otherwise only while not yet applied.
				if (IsRunOnceIgnored(processor) || !RunOnce || !_applied)
				{
					// Sets original value.
					OriginalValue = GetValue(processor);
				
					// Sets new value.
					SetValue(processor, this.Value);
				}
			}
			
			// Set so that repeated Init calls do not overwrite OriginalValue with the
			// already-changed value.
			_applied = true;
		}

		public void Exit(object context)
		{
		    var root = context as TreeNode;
		    
			foreach (var processor in FindProcessorsOf(root))
			{
				// Restores only after an Init has applied the value, except for properties that
				// always ignore run-once.
				if (IsRunOnceIgnored(processor) || _applied)
					// Restores original value.
					SetValue(processor, this.OriginalValue);
			}
			
			_applied = false;
		}

		/// <summary>
		/// If the target object is serializable, gets a value indicating specified member should be setted once or always.
		/// </summary>
		/// <param name="target">The target object.</param>
		/// <returns><value>True</value> if force to set value always; otherwise the value is setted only once.</returns>
		public bool IsRunOnceIgnored(object target)
		{
			object subject;

			var attributes = GetPropertyInfo(target, out subject).GetCustomAttributes(true);
			return attributes.OfType<SerializeBase>().None();
		}

		#endregion
		
		#region ChangeProperty
		private void SetValue(object target, object value)
		{
			object owner;
			
			GetPropertyInfo(target, out owner).SetValue(owner, value, null);
		}

		private object GetValue(object target)
		{
			object owner;
			
			return GetPropertyInfo(target, out owner).GetValue(owner, null);
		}

		/// <summary>
		/// Walks the dot-separated Path from the target and returns the last property together with
		/// the object that owns it. Example: "Config.Size" reads Config from the target, then
		/// returns Size with that Config as owner.
		/// </summary>
		private PropertyInfo GetPropertyInfo(object target, out object owner)
		{
			PropertyInfo propertyInfo = null;
			
			owner = target;
			
			string[] strArray = Path.Split(new char[] { '.' });
			
			for (int i = 0; i < strArray.Length; i++)
			{
				// A missing property or a null intermediate value throws here.
				propertyInfo = owner.GetType().GetProperty(strArray[i]);
				
				if (i < strArray.Length - 1)
					owner = propertyInfo.GetValue(owner, null);
			}
			
			return propertyInfo;
		}
		#endregion

		#region Helpers methods

		private IEnumerable<RuleProcessor> FindProcessorsOf(TreeNode root)
		{
			return root.AllNodes().OfType<RuleProcessor>().Where(HasSameWarningCode);
		}

		private bool HasSameWarningCode(RuleProcessor processor)
		{
			// Ordinal, case-sensitive comparison; a processor with a null warning code throws.
			return processor.Config.WarningCode.Equals(this.WarningCode);
		}

		#endregion
	}
}
