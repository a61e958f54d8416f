/*
 * Fires projectiles from a cannon on a per-cannon cooldown. The projetil setter picks the active
 * prefab, copies its delay and caches its script type, and each shot overload asks
 * ProjectileManagerScript's pool for an instance of that type and variation. A provided shot is
 * placed at the cannon, tinted, given the cannon's team and a rotation, and started with
 * setOnShot, and the cooldown restarts at Time.time. dispararTriple instead instantiates three new
 * copies of the prefab directly. The cached type is set only by the setter, so it has to run
 * before any pooled shot.
 */
using UnityEngine;
using System;


public class CannonScript : EntityScript {
	//Atributos
	public GameObject[] projeteis;
	public GameObject projetilAtivo;
	public float delay;
	public float direcaoCanhao;
	public Color color;
	public Color originalColor;
	public GameObject shooterObj;
	private EntityScript shooterScript;
	//Propriedades
	public GameObject projetil
	{
		get
		{
			return projetilAtivo;
		}
		set
		{
			projetilAtivo=value;
			delay=projetilAtivo.GetComponent<BaseShotScript>().delay;
			// Backdates the start by one delay so the first shot with a new projectile is allowed
			// at once.
			tempoinicial = Time.time-delay;
			_activeShotType = projetilAtivo.GetComponent<BaseShotScript>().GetType();

		}

	}
	private float tempoinicial = 0;
	private Type _activeShotType;

	//Métodos
	void Start()
	{
		// Takes the team from the parent's EntityScript, so Start needs a parent carrying one.
		this.team = this.transform.parent.gameObject.GetComponent<EntityScript>().team; 
		if(projetilAtivo)
		{
			// Reassigning through the setter fills delay and the cached type for a projectile set
			// in the Inspector.
			projetil=projetilAtivo;
		}
		if (shooterObj != null) {
			shooterScript = shooterObj.GetComponent<EntityScript> ();
		}

		originalColor = color;

	}

	public void ativarProjetil(string projectilName)
	{

		// With several matching names the last one wins; with none the active projectile is left
		// unchanged.
		foreach (GameObject posProjetil in projeteis) {
			if (posProjetil.name.Equals (projectilName)) {
				projetil = posProjetil;
			}
		}
	}

	public void ativarProjetil(Type type)
	{
		foreach (GameObject posProjetil in projeteis) {
			BaseShotScript baseShot = posProjetil.GetComponent<BaseShotScript> ();
			// Compares exact runtime types, so a subclass of type does not match.
			if (baseShot.GetType() == type) {
				projetil = baseShot.gameObject;
			}
		}
	}

	public bool shot(Vector3 rotation)
	{
		if((Time.time-tempoinicial) >= delay)
		{

			// creates a projectile for each shot
			BaseShotScript newShot = ProjectileManagerScript.instance.provideProjectile ((Type)_activeShotType, projetilAtivo.GetComponent<BaseShotScript> ().getVariation ()); 
			// The cooldown check has already passed, so this returns true even when the pool gives
			// nothing, and in that case the cooldown is not restarted.
			if (newShot != null) {
				
				newShot.transform.position = this.transform.position;

				// activates projectile
				newShot.gameObject.SetActive (true);
				newShot.setSpriteColor (color);
				newShot.originalColor = color;
				newShot.team = this.team;


				newShot.transform.Rotate(rotation.x, rotation.y,rotation.z);

				newShot.syncShadow ();
				tempoinicial = Time.time;
				newShot.cannon = this;
				// This overload passes no shooter to setOnShot.
				newShot.setOnShot (this, null);


			}
			return true;
		}
		return false;
	}


	public bool shot(Vector3 rotacao, Vector3 speedShot)
	{
		if((Time.time-tempoinicial) >= delay)
		{
			// creates a projectile for each shot
			BaseShotScript newShot = ProjectileManagerScript.instance.provideProjectile ((Type)_activeShotType, projetilAtivo.GetComponent<BaseShotScript> ().getVariation ());
			if (newShot != null) {
				newShot.transform.position = this.transform.position;

				// activates projectile
				newShot.gameObject.SetActive (true);
				newShot.setSpriteColor (color);
				newShot.originalColor = color;
				newShot.team = this.team;
				newShot.transform.Rotate(rotacao.x,rotacao.y,rotacao.z);
				newShot.speed = speedShot;
				newShot.syncShadow ();
				tempoinicial = Time.time;
				newShot.cannon = this;
				newShot.setOnShot (this, shooterScript);
			}
			return true;
		}
		return false;

	}

	public bool shot()
	{
		if((Time.time-tempoinicial)>=delay)
		{
			// it's null when you're dying
			if (ProjectileManagerScript.instance == null) {
				return false;
			}

			// creates a projectile for each shot
			BaseShotScript newShot = ProjectileManagerScript.instance.provideProjectile((Type)_activeShotType, projetilAtivo.GetComponent<BaseShotScript>().getVariation());
			// Unlike the other overloads, this one reports true only when a projectile was
			// actually provided.
			if (newShot != null) {
				newShot.transform.position = this.transform.position;

				// activates projectile
				newShot.gameObject.SetActive (true);
				newShot.setSpriteColor (color);
				newShot.originalColor = color;
				newShot.setTeam (team);


				// Copies only the cannon's y and z euler angles onto the new shot.
				newShot.transform.Rotate (0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

				newShot.syncShadow ();
				tempoinicial = Time.time;
				newShot.cannon = this;
				newShot.setOnShot (this, shooterScript); 
				return true;
			}
		}
		return false;
	}

	public bool shotWithSpeed (Vector3 speedShot) {
		return shot (new Vector3 (0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), speedShot);
	}



	public bool dispararTriple()
	{
		if((Time.time-tempoinicial) >= delay)
		{
			
			// i runs -1, 0, 1, giving one straight shot and two spread by a random 15 to 29
			// degrees to either side (integer Random.Range excludes its maximum).
			for (int i = -1; i <= 1; i++) {
				GameObject posTiro1 = (GameObject)Instantiate (projetilAtivo);
				posTiro1.transform.position = this.transform.position;
				if (team.Equals (EntityScript.TeamType.ENEMIES)) {
					// Enemy copies have their speed reversed.
					posTiro1.GetComponent<BaseShotScript> ().speed *= -1;
					posTiro1.GetComponent<EntityScript> ().team = TeamType.ENEMIES;
				}
				posTiro1.transform.Rotate (new Vector3(0f,0f,1f), this.transform.parent.transform.rotation.z + UnityEngine.Random.Range (15, 30) * i);
				posTiro1.GetComponent<BaseShotScript> ().syncShadow ();
			}

			tempoinicial = Time.time;
			return true;
		}
		return false;
	}



	/// <summary>
	/// True while the time since the last shot is still under delay.
	/// </summary>
	public bool isCollingDown () {
		if((Time.time-tempoinicial) >= delay)
		{
			return false;
		}
		return true;
	}

	public void disableDelay () {
		delay = 0;
	}

}
