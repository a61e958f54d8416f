/*
 * Acts as a missile that inherits all of its behaviour from DarkMissileScript and adds nothing of
 * its own.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class FoxMissileScript : DarkMissileScript 
{
}
