// Stand-in for Unity's KeyCode (Unity cannot be had here): None and the keys a person would type.
namespace UnityEngine
{
	/// <summary>A key of the keyboard.</summary>
	public enum KeyCode
	{
		None,
		Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
	}
}
