using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Classe base para projeteis de todas as classes, provendo metodos para tiro, contagem de bonus e reseta-los 
/// depois dos tiros.
/// </summary>
public class BaseShotScript : EntityScript {

	/// <summary>
	/// Weapon variation index; only stored and returned here, through setVariation and
	/// getVariation.
	/// </summary>
	public int variation;
	//Velocidade
	public Vector3 		speed;
	//Dano
	public float 		dano;
	//Delay do tiro
	public float 		delay;
	//Som do dano
	public AudioClip 	damageSoundClip;
	//Prefab do bonus
	public GameObject 	bonusEffect;
	//Instancia do bonus
	private GameObject 	bonusInstance;
	//Som do tiro
	public AudioClip 	audioClip;
	//Contagem de bonus
	public int 			bonusCount;
	//Tiros filhos
	public int 			childCount;

	/// <summary>
	/// Child count captured in init, so onPrepareShot can restore it each time a pooled shot is
	/// fired again.
	/// </summary>
	private int 		originalChildCount;
	/// <summary>
	/// True se e solido, false caso contrario.
	/// </summary>
	public bool 		isSolid;
	/// <summary>
	/// A tempo vivo do projetil.
	/// </summary>
	public float 		lifetime;

	public bool 		shouldCombo;

	public float 		delayDamage;

	public CannonScript cannon;

	public Color originalColor;


	//Lista dos inimigos que o tiro ja atingiu
	protected ArrayList dh;

	//Velocidade inicial
	public Vector3 		initialSpeed;

	//Prefab da explosao de morte
	public GameObject 	explosionPrefab;

	public bool 		deathExplosion;

	public ArrayList enemiesCollided
	{
		// Exposes the same list as dh, so adding through this property changes dh too.
		get{return dh;}
	}

	public void Start()
	{
		base.Start ();
		// Created in Start, so init or subclasses that use dh before Start must allocate it
		// themselves.
		dh = new ArrayList();
	}

	//Checa a variavel que informa se deve ou nao destruir o tiro
	protected void FixedUpdate () 
	{
		// A dead shot stops its normal update and only runs its death animation until it gets
		// recycled.
		if (entityState == EntityState.DEAD) 
		{
			dieAnimation();
			return;
		}

		//Chama a funcao de update para animacoes, particulas, etc
		this.onShotUpdate(Time.deltaTime);
	}

	//Chamado pelo cannon quando o tiro dispara
	public virtual void onPrepareShot()
	{
		if( this.GetComponent<Collider>() != null)
		{
			this.GetComponent<Collider>().enabled = true;
		}

		// Clears a DEAD state left from the last use, so a recycled shot moves again instead of
		// replaying its death.
		this.entityState = EntityState.NONE;
		//Reseta o contador de bonus
		this.bonusCount = 0;
		//Volta para o numero de filhos previstos
		this.childCount = this.originalChildCount;
		// Restores the speed captured in init, undoing any change made during the last flight.
		this.speed = this.initialSpeed;
	}


	/// <summary>
	/// Adiciona a contagem de bonus e mostra informações do bonus na tela
	/// </summary>
	/// <param name="bonus">Bonus.</param>
	/// <param name="position">Position.</param>
	public virtual void addCountToBonus(int bonus, Vector3 position)
	{
		// The first clause is contained in the second, so in effect the count grows when
		// shouldCombo is true or bonus exceeds 1.
		if( (this.isSolid && this.shouldCombo) 
			|| ( shouldCombo || bonus > 1 ) )
		{
			this.bonusCount += bonus;
			this.showBonus(position);
		}
	}


	public virtual void resetShot()
	{
	}

	/// <summary>
	/// Realiza o update do tiro.
	/// </summary>
	/// <description>
	/// O update é realizado para atualizar efeitos visuais
	/// </description>
	/// <param name="deltaTime">Delta time.</param>
	protected virtual void onShotUpdate(float deltaTime){}

	public virtual bool isShotingTheSameEnemy(GameObject obj)
	{
		ChildCollider child = obj.GetComponent<ChildCollider> ();
		EnemyScript enemy = obj.GetComponent<EnemyScript> ();

		if(child == null && enemy == null)
			return false; 

		if( child != null) 
		{
			// Child colliders are matched by the GameObject of their parent enemy, since dh holds
			// enemies and not their parts.
			GameObject parent = child.gameObject.transform.parent.gameObject;
			if(parent.GetComponent<EnemyScript> () == null)
				return false;
			
			if( this.enemiesCollided != null )
			{
				
				foreach( GameObject enemyGameObject in this.enemiesCollided )
				{
					// Entries may be enemies destroyed since they were added, and those are
					// skipped.
					if(enemyGameObject == null)
						continue;
					
					if( enemyGameObject == parent )
					{
						return true;
					}
				}
			}

			return false;

		}

		else if( enemy != null )
		{
			GameObject parent = enemy.gameObject;

			if( this.enemiesCollided != null )
			{

				foreach( GameObject enemyGameObject in this.enemiesCollided )
				{
					if(enemyGameObject == null)
						continue;

					if( enemyGameObject == parent )
					{
						return true;
					}
				}
			}

			return false;
		}

		return false;
	}
		
	protected virtual void onShot(CannonScript cannon, EntityScript shooter){}

	//Chamada logo depois dos filhos se passarem pelo Start(), 
	//aqui pode ser possivel contar os tiros filhos
	public virtual void init()
	{
		// Both counts are zeroed first, so a shot with no TiroFilhoScript children ends with a
		// child count of 0.
		this.bonusCount = 0;
		this.childCount = 0;

		//Se tiver filhos, inicialize seus filhos, mas nao tenha seus filhos
		if(this.transform.childCount > 0 )
		{
			this.childCount = this.GetComponentsInChildren<TiroFilhoScript>().Length;
		}

		// Runs after the child count, so the value restored by onPrepareShot includes the children
		// found here.
		this.originalChildCount = this.childCount;
		this.initialSpeed = this.speed;
	}

	//Chamada pelas classes filhas no momento que o tiro deve ser destruido, 
	//pode ser chamada pela colisao
	public virtual void onDestroyShot()
	{	
		//Atualiza a contagem de bonus so main stage
		if(this.bonusCount > 0 && MainStageScript.instance != null)
		{
			// The first hit is not counted as a bonus, so a count of 3 reports 2 to the stage.
			MainStageScript.instance.addBonusCount(this.bonusCount - 1);
		}

		// The shot goes back to the pool and is not destroyed, so every field must be reset before
		// reuse.
		ProjectileManagerScript.instance.recycleProjectile(this.gameObject);
	}

	//Mostra a informacao dos bonus na tela
	public void showBonus(Vector3 position)
	{
		// A single hit shows nothing; only a second hit or more makes the popup appear.
		if(this.bonusCount > 1)
		{
			if(HeroScript.player)
			{
				// Four or more hits from one shot activate the hero's combo shield.
				if(bonusCount > 3)
				{
					HeroScript.player.activateComboShield();
				}
			}

			Vector3 pos = Camera.main.WorldToViewportPoint(position);
			// Clamping to 0.9 keeps the popup inside the view; z grows with bonusCount, so for
			// bonusCount 3 the z is the depth plus 3.
			pos = new Vector3(Mathf.Clamp(pos.x, 0f, 0.9f), Mathf.Clamp(pos.y, 0f, 0.9f), pos.z + bonusCount);

			if(this.bonusInstance == null)
			{
				// The popup is created once per shot and then reused; later hits only move it,
				// update its text and show it again.
				this.bonusInstance 												= GameObject.Instantiate(this.bonusEffect, Vector3.zero, Quaternion.identity);
				this.bonusInstance.GetComponent<BonusScript> ().bonusPosition 	= pos;
				this.bonusInstance.GetComponent<BonusScript>().text 			= "+" + (bonusCount - 1);
			}
			else
			{
				this.bonusInstance.GetComponent<BonusScript> ().bonusPosition 	= pos;
				this.bonusInstance.GetComponent<BonusScript>().text 			= "+" + (bonusCount - 1);
				this.bonusInstance.GetComponent<BonusScript>().showBonus();
			}
		}
	}

	//Animação de morte
	public virtual void dieAnimation()
	{
		if(this.deathExplosion)
		{
			GameObject explosion = GameObject.Instantiate(this.explosionPrefab);
			// Moved 3 units toward the camera on z, so the explosion draws in front of the shot.
			explosion.transform.position = this.transform.position - new Vector3(0, 0, 3);
			explosion.GetComponent<ShotExplosionScript>().Activate();
			this.onDestroyShot();
		}
		else
		{
			this.deadAnimation();

			// A shot with no explosion is recycled only after it leaves the screen or fades under
			// 0.4 alpha.
			if(isOutOfScreen() || this.enemyHasVanished())
			{
				this.onDestroyShot();
			}
		}

	}

	protected virtual bool enemyHasVanished()
	{
		if(this.entitySprite != null)
		{
			Debug.Log(this.entitySprite.color.a);
			// Either renderer fading below 0.4 alpha counts as finished.
			if(this.entitySprite.color.a < 0.4f)
			{
				return true;
			}
		}

		if(spriteRenderer != null)
		{
			if(this.spriteRenderer.color.a < 0.4f)
			{
				return true;
			}
		}

		return false;
	}

	public void playDamageSoud()
	{
		AudioManagerScript.instance.playAudio (this.damageSoundClip, false);
	}

	public void setSpeed(Vector3 newSpeed)
	{
		this.speed = newSpeed;
	}

	//Funcao que chama uma funcao de disparo de tiro, caso haja algum script que sobreescreva-a (Tiro Teleguiados, ...)
	public void setOnShot(CannonScript cannon, EntityScript shooter)
	{
		AudioManagerScript.instance.playAudio(this.audioClip, false);
		this.onShot(cannon, shooter);
	}

	public virtual bool realizeCollision (Collider collider)
	{
		if ( collider != null && collider.gameObject.GetComponent<EntityScript>() is EnemyScript) 
		{
			EnemyScript script = collider.gameObject.GetComponent<EnemyScript> ();

			// A shot that is not solid dies on an invulnerable enemy; a solid shot keeps going.
			if ( script.entityState.Equals(EntityState.INVULNERABLE) && !this.isSolid) 
			{
				this.entityState = EntityState.DEAD;
				this.DisableColliders ();
			}

		}
		
		//Toca o som de dano
		this.playDamageSoud();

		//Informa que a colisao foi tratada
		return true;
	}

	public virtual bool realizeCollision (Collider collider, TiroFilhoScript filho)
	{
		//Se a colisao foi com o perseguidor
		if ( collider != null && collider.gameObject.GetComponent<EntityScript>() is EnemyScript) 
		{
			EnemyScript script = collider.gameObject.GetComponent<EnemyScript> ();

			if (script.entityState.Equals(EntityState.INVULNERABLE) && !this.isSolid) 
			{
				filho.entityState = EntityState.DEAD;
				this.DisableColliders (filho);
			}

		}

		//Toca o som de dano
		this.playDamageSoud();

		//Informa que a colisao foi tratada
		return true;
	}


	//Funcao auxiliar para os filhos desabilitarem seus colisores
	//Pode ser sobreescrita caso o projetil tenha algum comportamento especial ao ser destruido
	public virtual void DisableColliders()
	{
		this.GetComponent<Collider> ().enabled = false;
	}

	public virtual void DisableColliders(TiroFilhoScript filho)
	{
		filho.DisableColliders ();
	}


	//Funcoes para setar o time (assim o tiro pode ser referenciado no script dos inimigos)
	public void setTeam(TeamType team)
	{
		foreach (BaseShotScript child in GetComponentsInChildren<BaseShotScript>()) {
			child.team = team;
		}
	}

	//Funções para setar a variation (variação da arma)
	public void setVariation(int x)
	{
		this.variation = x;
	}

	//Função pra retornar variation
	public int getVariation()
	{
		return this.variation;
	}

	public IEnumerator removeEnemyFromCollidedEnemies(GameObject enemy)
	{
		// After delayDamage the enemy leaves the list, so isShotingTheSameEnemy returns false and
		// it can be hit again.
		yield return new WaitForSeconds(this.delayDamage);

		// The enemy may have been destroyed during the wait.
		if(enemy != null)
		{
			this.enemiesCollided.Remove(enemy);
		}
		yield return null;
	}

	public virtual void addEnemyToCollidedEnemies(GameObject enemy)
	{
		this.enemiesCollided.Add(enemy);
	}
}
