namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// A dialog of the AltaLor Root.
	/// </summary>
	public interface IDialog
	{
	}
}
