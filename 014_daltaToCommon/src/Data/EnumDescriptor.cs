/*
 * Pairs a struct value, such as an enum member, with a display description. Both are set once.
 */
namespace daltaTo.Common.Data
{
	public class EnumDescriptor<T> where T : struct
	{
		public EnumDescriptor(T value, string description)
		{
			this.Description = description;
			this.Value = value;
		}

		public T Value { get; private set; }
		public string Description { get; private set; }
	}
}
