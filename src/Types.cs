/*
 * Plain enumerations for total players, rack counts and set types.
 */
using UnityEngine;

public enum TOTAL_PLAYERS
{
	Two,
	Four
}

public enum PLAYER_RACK_COUNT
{
	Three,
	Four,
	Five,
	Six,
	Seven
}

public enum SET_TYPE
{
	Double_6,
	Double_9
}
