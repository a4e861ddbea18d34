/*
 * Lists the weapon kinds; MainGameInfo.currentWeaponType holds the one in use.
 */
namespace GlobalInfo
{
	public enum WeaponType
	{
		M4,
		Ak47,
		Aoc,
		Gattling,
		White_Eage,
		Grenade,
		RPG
	}
}
