/*
 * Two marker attributes with no members; they mean something only to code that looks for them.
 */
using System;

namespace MelmeTor.Model
{
	public class MemberAttribute : Attribute
	{
	}

	public class InjectAttribute : Attribute
	{
	}
}
