using UnityEngine;

[System.Serializable]
public class CIndicatorValues {

	public Material material; //material of indicator object
	public float width;	//it's dimentions
	
	/// <summary>
	/// Derived by SetHalves, which must run again after width or height changes.
	/// </summary>
	[HideInInspector]
	public float width_2; //half of each dimention
	public float height;	 //it's dimentions
	[HideInInspector]
	public float height_2; //half of each dimention
	public string name; //it's name
	
	public CIndicatorValues ()
	{
		// Defaults only; InitIndicators overwrites the start and end sizes.
		width = 25;
		height = 18;
		name = "Indicator_Fom_Script";
	}
	
	//initialize half sizes
	public virtual void SetHalves ()
	{
		width_2 = width/2;
		height_2 = height/2;
	}
}
