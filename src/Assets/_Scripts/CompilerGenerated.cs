// The callable type the UnityScript compiler generated for delegates without arguments.
namespace CompilerGenerated
{
	/// <summary>
	/// Takes no arguments and returns nothing; any matching method fits.
	/// </summary>
	public delegate void VoidCallable();
}
