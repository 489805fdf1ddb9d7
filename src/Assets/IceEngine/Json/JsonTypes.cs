/*
 * Delegate shapes for custom JSON conversions, plus a name-to-getter record for members.
 */
using System;

namespace IceEngine.Json
{
	public delegate object Deserialize(string data);

	public delegate string Serialize(object data);

	internal struct Getters
	{
		public string Name;
		public Reflection.GenericGetter Getter;
		public Type propertyType;
	}
}
