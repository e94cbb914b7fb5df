/// <summary>
/// Stores info on in-game weapon state. 
/// <para>This takes into account extra clips and other weapon settings based in-game</para>
/// </summary>
public class WeaponInfo
{
	public int mnClips;
	public int mnWeaponUses;
	public int mnRoundsDisabled;

	public bool mbCats;

	public StatsEquipmentBase mpEquipment;

	/// <summary>
	/// Starts from the equipment's own Uses count, with no clips, no disabled rounds and mbCats
	/// off.
	/// </summary>
	public WeaponInfo(StatsEquipmentBase theWeapon)
	{
		mpEquipment = theWeapon;
		mnWeaponUses = mpEquipment.Uses;
		mnRoundsDisabled = 0;
		mnClips = 0;
		mbCats = false;
	}

	/// <summary>
	/// Field-by-field copy that gives each copied player a separate WeaponInfo, whose counters then
	/// change independently.
	/// </summary>
	public WeaponInfo(WeaponInfo copy)
	{
		mpEquipment = copy.mpEquipment;
		mnWeaponUses = copy.mnWeaponUses;
		mnRoundsDisabled = copy.mnRoundsDisabled;
		mnClips = copy.mnClips;
		mbCats = copy.mbCats;
	}
}
