/*
 * Poses and plays dice-roll animations for the player's and the enemy's dice. DiceRoll1 and
 * DiceRoll2 pick a child by roll slot and by who rolled, and RollDice turns that child's "Dice"
 * object to show the rolled face before playing the child's animation.
 */
using UnityEngine;

public class DiceRoll : MonoBehaviour
{
    int mnRollNo;

    public DiceRoll()
    {
    }

    /// <summary>
    /// called from Animators
    /// </summary>
    public void DiceRoll1(int diceRoll, bool playerRoll)
    {
        if (playerRoll)
        {
            RollDice("Dice_Ani_01", diceRoll);
        }
        else
        {
            RollDice("Dice_Enemy_Ani_01", diceRoll);
        }
    }


    // called from Animator
    public void DiceRoll2(int diceRoll, bool playerRoll)
    {
        if (playerRoll)
        {
            RollDice("Dice_Ani_02", diceRoll);
        }
        else
        {
            RollDice("Dice_Enemy_Ani_02", diceRoll);
        }
    }

    void RollDice(string diceParent, int DiceRoll)
    {
        mnRollNo = DiceRoll;
        // Values 1 to 6 each aim the die's local forward axis along a different direction, e.g. 3
        // uses Vector3.left; any other value keeps the previous rotation.
        switch (mnRollNo)
        {
            case 1:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.back);
                break;

            case 2:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.down);
                break;

            case 3:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.left);
                break;

            case 4:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.right);
                break;

            case 5:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.up);
                break;

            case 6:
                transform.FindChild(diceParent).FindChild("Dice").localRotation = Quaternion.LookRotation(Vector3.forward);
                break;

            default:
                break;
        }
        // Plays whatever the value was, so the rotation above must be set first for the roll to
        // end on the right face.
        transform.FindChild(diceParent).animation.Play(); ////Animates the diceroll
    }

    public void DiceReset(string diceChild)  // Make the dice revert to the starting roll 
    {
        Animation theAnim = transform.FindChild(diceChild).GetComponent<Animation>();
        // Samples the clip at time 0 without playing it, posing the object at the clip's first
        // frame.
        theAnim.gameObject.SampleAnimation(theAnim.clip, 0);
    }
}
