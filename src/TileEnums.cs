using UnityEngine;

/// <summary>
/// Yaw of a tile on the board: NORTH 0, EAST 90, SOUTH 180, WEST 270. NORTH is the default value.
/// UP/RIGHT/DOWN/LEFT are the board's view of the same yaws (UP tiles lie along +z).
/// </summary>
public enum TILE_DIRECTION
{
	NORTH,
	EAST,
	SOUTH,
	WEST,
	NONE,
	UP = EAST,
	RIGHT = NORTH,
	DOWN = WEST,
	LEFT = SOUTH
}

/// <summary>
/// The two ends of the chain: FIRST is tileList[0], LAST the other end.
/// </summary>
public enum CHAIN_POS
{
	FIRST,
	LAST
}

/// <summary>
/// How a tile meets a chain end. The four SAMEAS cases are the plain ones (R_SAMEAS_CHAINR +x,
/// R_SAMEAS_CHAINL +z, L_SAMEAS_CHAINL -x, L_SAMEAS_CHAINR -z); the EQUAL and DOUBLE_DOWN ones are
/// CBoard's equal-pip and double cases.
/// </summary>
public enum MATCH_CASE
{
	NONE,
	R_SAMEAS_CHAINR,
	R_SAMEAS_CHAINL,
	L_SAMEAS_CHAINL,
	L_SAMEAS_CHAINR,
	EQUAL_L_DOWN_UP,
	EQUAL_L_LEFT_RIGHT,
	DOUBLE_DOWN_R_UP,
	DOUBLE_DOWN_R_LEFT,
	EQUAL_R_DOWN_UP,
	EQUAL_R_LEFT_RIGHT,
	DOUBLE_DOWN_L_UP,
	DOUBLE_DOWN_L_LEFT
}

/// <summary>
/// SIDE lies face down (z 180), EDGE face up.
/// </summary>
public enum TILE_FACE
{
	SIDE,
	EDGE
}

public enum TILE_TYPE
{
	SINGLE,
	DOUBLE
}

/// <summary>
/// Euler axes. CPlayer.DistributeTiles takes the axis of the rack's offset: a rack offset along Z
/// lies along x.
/// </summary>
public enum AXIS
{
	X,
	Y,
	Z
}
