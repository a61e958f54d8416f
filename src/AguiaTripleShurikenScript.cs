/*
 * Adds nothing of its own and behaves exactly as TripleHeroShuriken.
 */
using UnityEngine;

public class AguiaTripleShurikenScript : TripleHeroShuriken
{
}
