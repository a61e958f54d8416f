using UnityEngine;

/// <summary>
/// Tile base script.
/// This class provides the base data for all the tiles in the game.
/// </summary>
public class TileMoverBaseScript : MonoBehaviour{

	/// <summary>
	/// Flag that indicates if the tile is a loop tile. If true, the tile will appear
	/// again when it leaves the screen, if false, the tile will be destroyed.
	/// </summary>
	public bool isLoop;

	/// <summary>
	/// Speed that the tile will move.
	/// </summary>
	public float speed;

	/// <summary>
	/// Flag that indicates if the movement of the tile is paused.
	/// </summary>
	public bool isPaused;

	/// <summary>
	/// Flag that indicates at the end of the level. When this flag is true
	/// no more tiles will be generated, and the level will end itself.
	/// </summary>
	public bool isEndOfTiles;

}
