using UnityEngine;

/// <summary>
/// Yaw of a tile on the board: NORTH 0, EAST 90, SOUTH 180, WEST 270. NORTH is the default value.
/// UP/RIGHT/DOWN/LEFT are the board's view of the same yaws (UP tiles lie along +z), N/E/S/W the
/// board directions, and the TILE_DIRECTION_ names the four directions the bot tries.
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
	LEFT = SOUTH,
	N = UP,
	E = RIGHT,
	S = DOWN,
	W = LEFT,
	TILE_DIRECTION_FLAT = NORTH,
	TILE_DIRECTION_UP = EAST,
	TILE_DIRECTION_BACK = SOUTH,
	TILE_DIRECTION_DOWN = WEST
}

/// <summary>
/// The two ends of the chain: FIRST is tileList[0], LAST the other end.
/// </summary>
public enum CHAIN_POS
{
	FIRST,
	LAST,
	INITIAL = FIRST,
	START = FIRST,
	CHAIN_POS_START = FIRST,
	LEFT = FIRST,
	END = LAST,
	CHAIN_POS_END = LAST,
	RIGHT = LAST
}

/// <summary>
/// How a tile meets a chain end. A to D are the plain cases (A +x, B +z, C -x, D -z); the MODIFIED
/// ones are CBoard's equal-pip and double cases.
/// </summary>
public enum MATCH_CASE
{
	NONE,
	A,
	B,
	C,
	D,
	MODIFIED_1,
	MODIFIED_2,
	MODIFIED_3,
	MODIFIED_4,
	MODIFIED_5,
	MODIFIED_6,
	MODIFIED_7,
	MODIFIED_8,
	NO_MATCH = NONE,
	MATCH_CASE_NONE = NONE,
	R_SAMEAS_CHAINR = A,
	R_SAMEAS_CHAINL = B,
	L_SAMEAS_CHAINL = C,
	L_SAMEAS_CHAINR = D,
	EQUAL_L_DOWN_UP = MODIFIED_1,
	EQUAL_L_LEFT_RIGHT = MODIFIED_2,
	DOUBLE_DOWN_R_UP = MODIFIED_3,
	DOUBLE_DOWN_R_LEFT = MODIFIED_4,
	EQUAL_R_DOWN_UP = MODIFIED_5,
	EQUAL_R_LEFT_RIGHT = MODIFIED_6,
	DOUBLE_DOWN_L_UP = MODIFIED_7,
	DOUBLE_DOWN_L_LEFT = MODIFIED_8
}

/// <summary>
/// SIDE lies face down (z 180), EDGE face up.
/// </summary>
public enum TILE_FACE
{
	SIDE,
	EDGE,
	PIPS = SIDE,
	VALUES = EDGE,
	TILE_FACE_UP = EDGE
}

public enum TILE_TYPE
{
	SINGLE,
	DOUBLE
}

/// <summary>
/// Euler axes. A rack along XAXIS lies along x at a z offset, which GameManager asks for as Z.
/// </summary>
public enum AXIS
{
	X,
	Y,
	Z,
	XAXIS = Z,
	ZAXIS = X
}
