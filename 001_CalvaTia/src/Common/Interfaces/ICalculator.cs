using MelmeTor.Model;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// Arithmetic on attribute values: differences and scaling, with converters for display and
	/// for reducing a value to one float.
	/// </summary>
	public interface ICalculator
	{
		object Scale(object value, float scale);
		object Subtract(object value0, object value1);
		IConverter ValueToVisualConverter { get; }
		IConverter ValueToFloatConverter { get; }
	}
}
