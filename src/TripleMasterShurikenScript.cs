using UnityEngine;

/// <summary>
/// Charged form of the triple shuriken: its three children are master shurikens. The projectile
/// pool tells it from TripleHeroShuriken by its type.
/// </summary>
public class TripleMasterShurikenScript : TripleHeroShuriken {
}
