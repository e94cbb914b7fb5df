/*
 * Draws an immediate-mode test GUI whose buttons spawn effect prefabs. There are two button sets:
 * one loads prefabs from Resources by path, and the other instantiates the prefabs assigned in the
 * inspector. SwitchEffects chooses which set is drawn, and the Switch Effects button flips it. In
 * either set the clock effect is parented under the 2D camera and its animation started.
 */
using UnityEngine;

public class ParticleTester : MonoBehaviour {
	
	/// <summary>
	/// False shows the Resources set and true shows the inspector set; only the toggle button
	/// changes it.
	/// </summary>
	private bool SwitchEffects = false;
	
	/// <summary>
	/// Inspector-assigned prefabs for the second set; any left null gets no button.
	/// </summary>
	public GameObject OptimizedClockEffect1;
	public GameObject OptimizedEffect2;
	public GameObject OptimizedEffect3;
	public GameObject OptimizedEffect4;
	public GameObject OptimizedEffect5;
	public GameObject OptimizedEffect6;
	public GameObject OptimizedEffect7;
	public GameObject OptimizedEffect8;
	public GameObject OptimizedEffect9;
	
	/// <summary>
	/// OnGUI may run several times per frame, but GUI.Button returns true only on the event that
	/// completes a click, so each click spawns one instance.
	/// </summary>
	void OnGUI()
	{
		if(SwitchEffects == false)
		{
		// Resources set layout: a left column at x 10 with rows 60 pixels apart (y 50, 110, …
		// 350), and a right column at x 200.
		if(GUI.Button(new Rect(10, 50, 150, 50), "FX_Acid") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Acid");
			// The clone keeps the prefab's own position and has no parent.
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(10, 110, 150, 50), "FX_Bullets") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Bullets");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(10, 170, 150, 50), "FX_Clock") == true)
		{
			GameObject Effect = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/FX_Clock"));
			// Needs an object named UI Root (2D) with a 2D Camera child in the scene; local
			// position and scale are then reset so the effect sits at the camera's origin at unit
			// size.
			Effect.transform.parent = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").transform;
			Effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			Effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			// Starts the animation on the FX_Clock_Ani child explicitly.
			Effect.transform.FindChild("FX_Clock_Ani").animation.Play();
		}
		
		if(GUI.Button(new Rect(10, 230, 150, 50), "FX_Electric") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Electric_Weapon");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(10, 290, 150, 50), "FX_Venom") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Venom");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(10, 350, 150, 50), "FX_Flare") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Flare");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(200, 50, 150, 50), "FX_Explosion") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Explosion");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(200, 110, 150, 50), "FX_FlameThrower") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_FlameThrower");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(200, 170, 150, 50), "FX_Radiation") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Radiation");
			Instantiate(Effect);
		}
		
		if(GUI.Button(new Rect(200, 230, 150, 50), "FX_Slime") == true)
		{
			GameObject Effect = (GameObject)Resources.Load("Prefabs/Effects/FX_Slime");
			Instantiate(Effect);
		}
			
		}
		else
		{
			// Each null check gates its button, so unassigned slots draw nothing; buttons reuse
			// the first set's positions and are labelled by prefab name.
			if(OptimizedClockEffect1 != null)
			if(GUI.Button(new Rect(10, 50, 150, 50), "Optimized Clock Effect") == true)
			{
				// Same parenting and reset as the Resources clock effect.
				GameObject Effect = (GameObject)Instantiate(OptimizedClockEffect1);
				
				Effect.transform.parent = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").transform;
				Effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				Effect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				Effect.transform.FindChild("FX_Clock_Ani").animation.Play();
			}
			
			if(OptimizedEffect2 != null)
			if(GUI.Button(new Rect(10, 110, 150, 50), OptimizedEffect2.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect2);
			}
			
			if(OptimizedEffect3 != null)
			if(GUI.Button(new Rect(10, 170, 150, 50), OptimizedEffect3.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect3);
			}
			
			if(OptimizedEffect4 != null)
			if(GUI.Button(new Rect(10, 230, 150, 50), OptimizedEffect4.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect4);
			}
			
			if(OptimizedEffect5 != null)
			if( GUI.Button(new Rect(10, 290, 150, 50), OptimizedEffect5.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect5);
			}
			
			if(OptimizedEffect6 != null)
			if(GUI.Button(new Rect(200, 50, 150, 50), OptimizedEffect6.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect6);
			}
			
			if(OptimizedEffect7 != null)
			if(GUI.Button(new Rect(200, 110, 150, 50), OptimizedEffect7.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect7);
			}
			
			if(OptimizedEffect8 != null)
			if(GUI.Button(new Rect(200, 170, 150, 50), OptimizedEffect8.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect8);
			}
			
			if(OptimizedEffect9 != null)
			if(GUI.Button(new Rect(200, 230, 150, 50), OptimizedEffect9.name) == true)
			{
				GameObject Effect = (GameObject)Instantiate(OptimizedEffect9);
			}
		}
		
		// Drawn in both modes below the right column; a click flips which set is shown from the
		// next GUI pass.
		if(GUI.Button(new Rect(200, 290, 150, 50), "Switch Effects") == true)
		{
			if(SwitchEffects == true)
			{
				SwitchEffects = false;
			}
			else
			{
				SwitchEffects = true;
			}
		}
	}
}
