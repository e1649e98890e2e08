// Stand-in for ComponentOne's C1.Framework, written for this project: only the AutoSizeElement enum it names.
namespace C1.Framework
{
	public enum AutoSizeElement
	{
		None,
		Width,
		Height,
		Both
	}
}
