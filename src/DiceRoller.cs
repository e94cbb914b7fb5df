/*
 * Rolls a die by picking one of six throw children, turning its inner die so the requested face
 * shows, then either playing the throw with sound or jumping to the final pose. Each rolled die is
 * added to the game manager's shared list so ResetDice can spawn fade effects at their positions
 * and return all six throws to their first frame.
 */
using UnityEngine;

public class DiceRoller : MonoBehaviour
{
	private int desiredOutcome;
	private int rollIndex;
	
	public void SetDice(int diceRoll, bool diceEnabled)
	{
		// Chooses which child named Dice_Throw_0 plus a number performs this roll.
		rollIndex = NGUITools.RandomRange(1, 6);
		RollDice("Dice_Throw_0" + rollIndex.ToString(), diceRoll, diceEnabled);
	}
	
	public void RollDice(string diceParent, int diceOutcome, bool diceEnabled)
	{
		// Set dice direction for this roll
		Transform target = transform.FindChild(diceParent).FindChild("Bone001").FindChild("Dice");	
		// Each outcome faces the die along one axis, with opposite faces paired as 1/6, 2/5 and
		// 3/4; any other value leaves the rotation unchanged.
		if(diceOutcome == 1)
			target.rotation = Quaternion.LookRotation(Vector3.right);
		else if(diceOutcome == 2)
			target.rotation = Quaternion.LookRotation(Vector3.up);
		else if(diceOutcome == 3)
			target.rotation = Quaternion.LookRotation(Vector3.back);
		else if(diceOutcome == 4)
			target.rotation = Quaternion.LookRotation(Vector3.forward);
		else if(diceOutcome == 5)
			target.rotation = Quaternion.LookRotation(Vector3.down);
		else if(diceOutcome == 6)
			target.rotation = Quaternion.LookRotation(Vector3.left);
		
		// Play the dice animation if enabled. Otherwise skip animation and show dice result  .
		if(diceEnabled)
		{
            transform.FindChild(diceParent).animation.Play();
			transform.FindChild(diceParent).audio.Play();
            // Volume follows the sound manager's effects setting.
            transform.FindChild(diceParent).audio.volume = CSoundManager.SFXVolume;
		}
		else
		{
			Transform diceThrow = transform.FindChild(diceParent);
			Animation animationDice = diceThrow.GetComponent<Animation>();
			// Samples the clip at time 50 so the die shows its landed pose without playing.
			diceThrow.gameObject.SampleAnimation(animationDice.clip, 50);
		}
		// Recorded so ResetDice knows where to spawn fade effects.
		CGameManager.DiceRolled.Add(transform.FindChild(diceParent));
	}
	
	// Resets dice buttons after roll . Fixes scale and pressed states .
	public void ResetDice()
	{
		int numDice = 6;
		for(int i = 0; i < CGameManager.DiceRolled.Count; i++)
		{
			// Dice under rollers named Dice_Roller_5 or Dice_Roller_6 get the enemy fade effect,
			// and all others get the normal one.
			if(CGameManager.DiceRolled[i].parent.name == "Dice_Roller_5" || CGameManager.DiceRolled[i].parent.name == "Dice_Roller_6")
			{
				GameObject fadePrefab = Resources.Load ("Prefabs/Effects/FX_Dice_Enemy_Fade") as GameObject;
				GameObject.Instantiate (fadePrefab, new Vector3(CGameManager.DiceRolled[i].position.x, CGameManager.DiceRolled[i].position.y, CGameManager.DiceRolled[i].position.z), Quaternion.identity);
			}
			else
			{
				GameObject fadePrefab = Resources.Load ("Prefabs/Effects/FX_Dice_Fade") as GameObject;
				GameObject.Instantiate (fadePrefab, new Vector3(CGameManager.DiceRolled[i].position.x, CGameManager.DiceRolled[i].position.y, CGameManager.DiceRolled[i].position.z), Quaternion.identity);
			}			
		}
		for(int i = 1; i <= numDice; i++)
		{
			Transform dice = transform.FindChild("Dice_Throw_0" + i.ToString());
			Animation animationDice = dice.GetComponent<Animation>();
			if(dice.animation.isPlaying)
			{
				dice.animation.Stop();
				// Stopping alone would leave the die mid-throw, so the first frame is sampled.
				dice.gameObject.SampleAnimation(animationDice.clip, 0);
			}
			else
			{
				dice.gameObject.SampleAnimation(animationDice.clip, 0);
			}
		}
		CGameManager.DiceRolled.Clear();
	}
}
