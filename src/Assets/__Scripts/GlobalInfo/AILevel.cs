/*
 * Enemy difficulty levels: Scenes builds each near enemy Easy and each far one Normal.
 */
namespace GlobalInfo
{
	public enum AILevel
	{
		Easy,
		Normal,
		Hard
	}
}
