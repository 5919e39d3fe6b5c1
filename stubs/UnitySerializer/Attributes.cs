// Stand-in for the Unity Serializer plugin: its field markers. [SerializeThis] stores a field the plugin would
// otherwise skip; [DoNotSerialize] leaves a field out of a saved level.
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
public class SerializeThis : Attribute { }

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
public class DoNotSerializeAttribute : Attribute { }

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
	public class DoNotSerializeAttribute : global::DoNotSerializeAttribute { }
}
