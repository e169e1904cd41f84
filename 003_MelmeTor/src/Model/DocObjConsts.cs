/*
 * Property names used in change notifications for a value and its text and typed views.
 */
namespace MelmeTor.Model
{
	public static class DocObjConsts
	{
		public static readonly string PROPERTY_NAME_VALUE = "Value"; 
		public static readonly string PROPERTY_NAME_VALUE_STR = "ValueStr"; 
		public static readonly string PROPERTY_NAME_VALUE_T = "ValueT"; 
	}
}
