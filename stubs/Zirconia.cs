// Stand-in for Zirconia, Samsung Apps' licence-check library: a licence server that always refuses.
// It answers at once with a non-zero code ("1", not licensed); it never answers "0" (licensed).
using UnityEngine;

public class Zirconia
{
	const string NotLicensed = "1";
	readonly string objectName;

	public Zirconia(string objectName)
	{
		this.objectName = objectName;
	}

	public void CheckLicense(bool immediate, bool showErrorDialog)
	{
		GameObject receiver = GameObject.Find(objectName);
		if (receiver != null)
			receiver.SendMessage("OnZirconiaCallback", NotLicensed);
	}
}
