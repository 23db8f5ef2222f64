// Stand-in for the HadoukInput library: the project names two of its types and reads nothing from them. Written from the project's call sites.
namespace HadoukInput
{
	/// <summary>
	/// One frame of input (a parameter type only).
	/// </summary>
	public interface IInputState
	{
	}

	/// <summary>
	/// A player's controller (a parameter type only).
	/// </summary>
	public class InputWrapper
	{
	}
}
