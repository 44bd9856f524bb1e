using UnityEngine;

public class ShadowControl : MonoBehaviour
{
	// Use this for initialization
	public void Start ()
	{
		// The faster render setting turns this light's shadows off; otherwise the light keeps the
		// shadow mode set on it.
		if (GUISettingss.fasterRender)
			this.light.shadows = LightShadows.None;
	}
}
