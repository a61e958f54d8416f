using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each weapon family the hero is given fires from its cannon through the pool and hits the
/// enemy in its path (the simple shot, the bolota and the shurikens are in StageTests).
/// </summary>
public class WeaponTests : EngineTest
{
	/// <summary>The weapon prefabs the stage's pool and the hero's cannons hold.</summary>
	static GameObject[] Weapons()
	{
		return new GameObject[]
		{
			StageScene.Shot<MissileScript>("MissilePrefab", new Vector3(600, 0, 0), 1, 0.2f), MegaMissile(),
			Blower<BlowerScript>("BlowerPrefab"), Blower<MegaBlowerScript>("MegaBlowerPrefab"),
			NeoBlower<NeoBlowerScript>("NeoBlowerPrefab"), NeoBlower<NeoMegaBlowerScript>("NeoMegaBlowerPrefab"),
			Bomb<BombScript>("BombPrefab", new Vector3(600, 0, 0)), Bomb<ConfeteBombScript>("ConfeteBombPrefab", Vector3.zero),
			Bumerangue(), Escudo(),
		};
	}

	/// <summary>
	/// A family a row: the hero's weapon-set change that arms both cannons (no set holds the neo
	/// blowers: the cannon takes them by type), and whether the held button's burst cannon fires it.
	/// </summary>
	[Theory]
	[InlineData(typeof(MissileScript), "setMissileShot", false)]
	[InlineData(typeof(MegaMissileScript), "setMissileShot", true)]
	[InlineData(typeof(BlowerScript), "setBlowerShot", false)]
	[InlineData(typeof(MegaBlowerScript), "setBlowerShot", true)]
	[InlineData(typeof(NeoBlowerScript), null, false)]
	[InlineData(typeof(NeoMegaBlowerScript), null, true)]
	[InlineData(typeof(BombScript), "setBombShot", false)]
	[InlineData(typeof(ConfeteBombScript), "setBombShot", true)]
	[InlineData(typeof(DoubleBumerangueShotScript), "setBumerangueShot", false)]
	[InlineData(typeof(EscudoScript), "setBumerangueShot", true)]
	public void EachWeaponFiresFromItsCannonAndHitsTheEnemyInItsPath(Type shot, string weaponSet, bool charged)
	{
		StageScene s = StageScene.Build<StageScript>(null, Weapons());
		EngineHost.RunFrame();
		CannonScript cannon = charged ? s.hero.cannonBurstedObj : s.hero.cannonObj;
		if (weaponSet != null) typeof(HeroScript).GetMethod(weaponSet).Invoke(s.hero, null);
		else cannon.ativarProjetil(shot);
		Assert.IsType(shot, cannon.projetilAtivo.GetComponent<BaseShotScript>());
		s.enemy.hp = 20;
		for (int i = 0; i < 60 && !s.enemy.isActive; i++) EngineHost.RunFrame();

		EngineHost.SetButton("Atirar", true);
		EngineHost.RunFrames(charged ? 72 : 1);
		EngineHost.SetButton("Atirar", false);
		EngineHost.RunFrame();
		Assert.True(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive(shot.ToString()));
		for (int i = 0; i < 8 * 60 && s.enemy.hp >= 20; i++) EngineHost.RunFrame();
		Assert.True(s.enemy.hp < 20, shot + " did not hit");
	}

	static GameObject Part(GameObject parent, string name, float width, float height)
	{
		GameObject go = Child(name, parent.transform);
		go.AddComponent<SpriteRenderer>().sprite = StageScene.Rectangle(width, height);
		return go;
	}

	static GameObject MegaMissile()
	{
		GameObject go = StageScene.Shot<MegaMissileScript>("MegaMissilePrefab", new Vector3(600, 0, 0), 2, 1);
		go.GetComponent<MegaMissileScript>().spriteObject = Part(go, "Sprite", 32, 16);
		go.GetComponent<MegaMissileScript>().totalLifeTime = 3;
		return go;
	}

	/// <summary>The spiral unrolls from the cannon over a long body; the body child is the solid hitbox.</summary>
	static GameObject Blower<T>(string name) where T : BlowerScript
	{
		GameObject go = EngineHost.NewPrefab(name);
		T blower = go.AddComponent<T>();
		blower.delay = 0.5f;
		blower.unfoldingSpeed = 1200;
		GameObject body = Part(go, "Body", 1000, 48);
		blower.bodyCollider = body.AddComponent<BoxCollider>();
		blower.bodyCollider.isTrigger = true;
		blower.bodyChildShot = body.AddComponent<BlowerFilhoScript>();
		blower.bodyChildShot.parent = blower;
		blower.bodyChildShot.dano = 1;
		blower.bodyChildShot.isSolid = true;
		blower.bodyClipper = body.AddComponent<SpriteClipperScript>();
		blower.edgeObject = Part(go, "Edge", 40, 48);
		blower.edgeClipper = blower.edgeObject.AddComponent<SpriteClipperScript>();
		blower.spiralSprite = Part(go, "Spiral", 40, 48).GetComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>The explosion child is off until the bomb goes off; it covers the screen.</summary>
	static GameObject Bomb<T>(string name, Vector3 speed) where T : BombScript
	{
		GameObject go = StageScene.Shot<T>(name, Vector3.zero, 1, 0.5f);
		T bomb = go.GetComponent<T>();
		bomb.startSpeed = speed;
		bomb.isSolid = true;
		bomb.willInitShadow = true;
		bomb.timeExplosion = 1;
		bomb.bombExplosionObject = Child("Explosion", go.transform);
		bomb.bombExplosionObject.AddComponent<Animator>();
		bomb.bombExplosionObject.AddComponent<BoxCollider>().size = new Vector3(2000, 2000, 100);
		bomb.bombExplosionObject.GetComponent<BoxCollider>().isTrigger = true;
		ConfeteExplosionScript explosion = bomb.bombExplosionObject.AddComponent<ConfeteExplosionScript>();
		explosion.dano = 1;
		explosion.isSolid = true;
		return go;
	}

	/// <summary>The body starts 44 units behind the cannon; its second box is the edge's hitbox.</summary>
	static GameObject NeoBlower<T>(string name) where T : NeoBlowerScript
	{
		GameObject go = EngineHost.NewPrefab(name);
		T blower = go.AddComponent<T>();
		blower.delay = 0.5f;
		blower.unfoldingSpeed = 1200;
		blower.attackDuration = 2;
		blower.spiralObject = Child("Spiral", go.transform);
		blower.spiralSprite = Part(go, "SpiralSprite", 40, 48);
		blower.bodyObject = Part(go, "Body", 1000, 48);
		blower.bodyObject.transform.localPosition = new Vector3(456, 0, 0);
		blower.bodyObject.AddComponent<BoxCollider>().isTrigger = true;
		BoxCollider edge = blower.bodyObject.AddComponent<BoxCollider>();
		edge.isTrigger = true;
		edge.center = new Vector3(520, 0, 0);
		edge.size = new Vector3(40, 48, 100);
		TiroFilhoScript body = blower.bodyObject.AddComponent<TiroFilhoScript>();
		body.parent = blower;
		body.dano = 1;
		body.isSolid = true;
		blower.clippingObject = blower.bodyObject.AddComponent<SpriteClipperScript>();
		blower.edgeObject = Part(go, "Edge", 40, 48);
		blower.edgeObject.transform.localPosition = new Vector3(976, 0, 0);
		blower.clippingEdgeObject = blower.edgeObject.AddComponent<SpriteClipperScript>();
		return go;
	}

	static BumerangueShotScript Piece(GameObject parent, int i)
	{
		GameObject go = Child("Bumerangue" + i, parent.transform);
		go.AddComponent<BoxCollider>().size = new Vector3(16, 16, 100);
		go.GetComponent<BoxCollider>().isTrigger = true;
		BumerangueShotScript piece = go.AddComponent<BumerangueShotScript>();
		piece.child = Part(go, "Sprite", 16, 16);
		piece.speedFactor = 1;
		piece.dano = 1;
		piece.hp = 1;
		piece.isSolid = true;
		return piece;
	}

	static GameObject Bumerangue()
	{
		GameObject go = EngineHost.NewPrefab("DoubleBumeranguePrefab");
		go.AddComponent<DoubleBumerangueShotScript>().delay = 0.5f;
		for (int i = 0; i < 2; i++)
		{
			BumerangueShotScript piece = Piece(go, i);
			piece.speed = new Vector3(600, 0, 0);
			piece.directionBoomerang = i;
		}
		return go;
	}

	/// <summary>Four pieces go out 100 units around the hero and turn; the enemy stops 120 units ahead of it.</summary>
	static GameObject Escudo()
	{
		GameObject go = EngineHost.NewPrefab("EscudoPrefab");
		EscudoScript escudo = go.AddComponent<EscudoScript>();
		escudo.delay = 3;
		escudo.speedFactor = 1;
		escudo.time2around = 1;
		escudo.timeShield = 10;
		escudo.rotateSpeed = 3;
		escudo.childBumerangue = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			BumerangueShotScript piece = Piece(go, i);
			piece.transform.rotation = Quaternion.Euler(0, 0, 90 * i);
			piece.isPartofShield = true;
			escudo.childBumerangue[i] = piece.gameObject;
		}
		return go;
	}
}
