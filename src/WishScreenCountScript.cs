/*
 * Animates the wish bar filling with the points just earned toward the next origami wish
 * threshold. Start reads the last wish count and the current origami count and picks the
 * threshold. Update then steps from NONE to START to COUNT one frame at a time, and COUNT adds one
 * point per delay through AddPoint. Finish jumps straight to the final value. Reaching a full bar
 * plays the wish animation and sound once.
 */
using UnityEngine;

public class WishScreenCountScript : MonoBehaviour
{
	public enum WishCountStates
	{
		NONE, START , COUNT
	}
	public WishCountStates currentState = WishCountStates.NONE;
	public LifeBarScript wishBar;
	CampaignScript currentCampaign;

	public int currentOrigamiCountRequisite;
	public int currentOrigamiCount;
	public int lastOrigamiCount;
	
	public int numPointsToAdd;
	public int addedPoints;
	float delay = 0.03f;
	float timer;

	bool hasFilledBar;

	public Animator wishTsuruAnimator;
	public AudioSource gotWishScreenSound;

	void Start () 
	{
		this.currentState = WishCountStates.NONE;
		this.currentCampaign = GamePersistenceScript.getCurrentCampaign();

		GamePersistenceScript persistence = new GamePersistenceScript();
		this.lastOrigamiCount = persistence.lastOrigamiWishCount;
		// Thresholds are 250, 500 and 1000, then 1000 past the last count; a last count of 300
		// gives 500, and 1200 gives 2200.
		if(lastOrigamiCount < 1000)
		{
			if(lastOrigamiCount < 500)
			{
				if(lastOrigamiCount < 250){
					this.currentOrigamiCountRequisite = 250;
				}
				else
				{
					this.currentOrigamiCountRequisite = 500;
				}
			}
			else
			{
				this.currentOrigamiCountRequisite = 1000;
			}
		}
		else
		{
			currentOrigamiCountRequisite = lastOrigamiCount + 1000;
		}
		this.currentOrigamiCount = persistence.origamiCount;
		hasFilledBar = false;
	}

	void ChangeState(WishCountStates newState)
	{
		if (!currentState.Equals(newState))
		{
			this.currentState = newState;
			switch (this.currentState)
			{
			case WishCountStates.NONE:
				break;
			case WishCountStates.START:
				wishBar.transform.localPosition = new Vector3(-197, 0, 0);
				// The bar spans only the current step: with last 300, requisite 500 and count 350,
				// it shows 50 of 200.
				wishBar.maxhp = this.currentOrigamiCountRequisite - this.lastOrigamiCount;
				wishBar.curhp = this.currentOrigamiCount - this.lastOrigamiCount;
				wishBar.updateView();
				break;
			case WishCountStates.COUNT:
				numPointsToAdd = 0;

				EndStageScreenScript endstage = FindObjectOfType<EndStageScreenScript>();
				if (endstage)
				{
					// With no end-stage screen nothing is added.
					numPointsToAdd = endstage.lastSession.totalCounts;
				}
					
				addedPoints = 0;
				break;
			default:
				break;
			}
		}
	}

	void Update () 
	{
		switch (this.currentState)
		{
		case WishCountStates.NONE:
			ChangeState(WishCountStates.START);
			break;
		case WishCountStates.START:
			ChangeState(WishCountStates.COUNT);
			break;
		case WishCountStates.COUNT:
			// Adding stops when all points are added or the bar is full, with at most one point
			// each time the timer passes 0.03 seconds.
			if (timer > delay && addedPoints < numPointsToAdd && wishBar.curhp < wishBar.maxhp)
			{
				this.AddPoint();
				timer = 0.0f;
			}
			timer += Time.deltaTime;
			break;
		default:
			break;
		}
	}

	public void AddPoint()
	{
		wishBar.curhp+=1;
		wishBar.updateView();
		if (!hasFilledBar && wishBar.isFilled())
		{
			hasFilledBar = true;
			wishTsuruAnimator.enabled = true;
			this.gotWishScreenSound.Play();
		}
		
		addedPoints += 1;
	}

	public void Finish()
	{
		if (hasFilledBar)
		{
			return;
		}
		wishBar.curhp = this.currentOrigamiCount - this.lastOrigamiCount + numPointsToAdd;
		wishBar.updateView();
		if (wishBar.isFilled())
		{
			hasFilledBar = true;
			wishTsuruAnimator.enabled = true;
			this.gotWishScreenSound.Play();
		}
		addedPoints = numPointsToAdd;
	}
}
