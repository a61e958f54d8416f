/*
 * Acts as a laser beam that first grows out from a start position and then slides away. init
 * builds the laser and flare clipper arrays, places each laser at initialLocalPosition with an
 * empty clip rect and a zero-width collider, and enters evStarting. Only the laser at
 * index.First.Value is driven. In evStarting its clip widens toward laserSize.x while the flare
 * mirrors it; then it snaps to full size and switches to evMoving. In evMoving it travels until it
 * is past the camera's left edge, and then the whole object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class MegaLaserScript : BouncingLaserScript 
{
	public Vector3 initialLocalPosition;
	
	private void Start () 
	{
	}
	
	public override void init()
	{
		index = new LinkedList<int>();
		index.Clear();
		// The list holds only 0, so laser 0 and flare 0 are the ones animated.
		index.AddFirst(0);
		
		laserClippers = new SpriteClipperScript[lasers.Length];
		flaresClippers = new SpriteClipperScript[flares.Length];
		
		for(int i=0; i<lasers.Length; i++)
		{
			laserClippers[i] = lasers[i].GetComponent<SpriteClipperScript>();
			// The flares are indexed with the lasers' bound, so flares needs at least as many
			// entries as lasers.
			flaresClippers[i] = flares[i].GetComponent<SpriteClipperScript>();
			
			lasers[i].transform.localPosition = initialLocalPosition;
			
			laserClippers[i].rectBounds.width = 0;
			laserClippers[i].rectBounds.x = -initialLocalPosition.x;
			laserClippers[i].rectBounds.y = initialLocalPosition.y;
			
			flaresClippers[i].rectBounds.width = 0;
			// The flare's offset is divided by its own x scale, unlike the laser's.
			flaresClippers[i].rectBounds.x = -initialLocalPosition.x/flaresClippers[i].transform.localScale.x;
			
			lasers[i].GetComponent<BoxCollider>().center = Vector3.zero;
			// The collider starts with zero width, and updateBoxCollider resizes it as the beam
			// grows.
			lasers[i].GetComponent<BoxCollider>().size = new Vector3(0, 70f, 20f);
		}
		
		// Entry code runs only if the state is not already evStarting. resetShot leaves the state
		// at evNone, so a later init re-enters it.
		changeState(EStates.evStarting);

	}	
	
	protected override void onShotUpdate(float deltaTime)
	{
		switch(currentState)
		{
		case EStates.evStarting:
			
			// For example, with mainSpeed 100 and laserSize.x 200, entry sets x to -100. Each
			// second, width grows by 100 and x by 50, so x passes -1 after about 1.98 s, with
			// width about 198.
			laserClippers[index.First.Value].rectBounds.width += deltaTime * mainSpeed;
			laserClippers[index.First.Value].rectBounds.width = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.width, 0, laserSize.x);
			
			laserClippers[index.First.Value].rectBounds.x += deltaTime * mainSpeed/2f;
			laserClippers[index.First.Value].rectBounds.x = Mathf.Clamp(laserClippers[index.First.Value].rectBounds.x, -laserSize.x, 0);
			laserClippers[index.First.Value].rectBounds.y = 0;
			
			flaresClippers[index.First.Value].rectBounds.width = laserClippers[index.First.Value].rectBounds.width;
			
			// The flare's x is half a step ahead of the laser's, converted by the flare's x scale
			// and clamped to its scaled range.
			flaresClippers[index.First.Value].rectBounds.x = (laserClippers[index.First.Value].rectBounds.x + deltaTime * mainSpeed/2f)/flaresClippers[index.First.Value].transform.localScale.x;
			flaresClippers[index.First.Value].rectBounds.x = Mathf.Clamp(flaresClippers[index.First.Value].rectBounds.x, -laserSize.x/flaresClippers[index.First.Value].transform.localScale.x, 0);
			
			updateBoxCollider(index.First.Value);
			
			if(laserClippers[index.First.Value].rectBounds.x > -1)
			{
				// After passing -1, the values snap to exact full size so the beam ends fully
				// open.
				laserClippers[index.First.Value].rectBounds.x = 0;
				laserClippers[index.First.Value].rectBounds.y = 0;
				laserClippers[index.First.Value].rectBounds.width = laserSize.x;
				
				flaresClippers[index.First.Value].rectBounds.width = laserSize.x;
				flaresClippers[index.First.Value].rectBounds.x = 0;
				
				// This stops the looping sound started on entering evStarting.
				AudioManagerScript.instance.unregisterSound(audioClip);

				changeState(EStates.evMoving);
			}
			break;
		case EStates.evMoving:
			
			lasers[index.First.Value].transform.Translate(Vector3.right*deltaTime*mainSpeed);
			
			// The test compares the laser's world x with half a laser length left of the camera's
			// left viewport edge.
			if(lasers[index.First.Value].transform.position.x < Camera.main.ViewportToWorldPoint(Vector3.zero).x - laserSize.x/2f)
			{
				changeState(EStates.evNone);
			}
			
			break;
		}
	}
	
	private void changeState(EStates newState)
	{
		if(!currentState.Equals(newState))
		{
			currentState = newState;
			
			switch(currentState)
			{
			case EStates.evStarting:
				
				foreach(GameObject go in lasers)
				{
					// All lasers are hidden and only the current one is shown. The flares are not
					// hidden here.
					go.SetActive(false);
				}
				
				lasers[index.First.Value].SetActive(true);
				flares[index.First.Value].SetActive(true);
				
				laserClippers[index.First.Value].rectBounds.x = -laserSize.x/2f;
				laserClippers[index.First.Value].rectBounds.y = 0;
				
				// Texture scrolling is paused while the beam grows and resumed in evMoving.
				lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = true;
				
				flaresClippers[index.First.Value].rectBounds.x = -laserSize.x/2f;
				flaresClippers[index.First.Value].rectBounds.y = 0;
				
				AudioManagerScript.instance.playAudio(audioClip, true);
				
				break;
				
			case EStates.evMoving:

				lasers[index.First.Value].GetComponent<SpriteMoveTexByOffsetScript>().isPaused = false;
				
				break;
				
			case EStates.evNone:
				
				gameObject.SetActive(false);
				
				break;
			}
		}		
	}
	
	public override void resetShot()
	{
		base.resetShot();
		
		// The sound is registered only during evStarting, because reaching evMoving already
		// unregistered it.
		if(currentState.Equals(BouncingLaserScript.EStates.evStarting))
		{
			AudioManagerScript.instance.unregisterSound(audioClip);
		}
		
		changeState(EStates.evNone);
	}
}
