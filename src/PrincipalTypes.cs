/*
 * Plain enumerations naming license-check modes, app stores, version types and platform kinds.
 */
using UnityEngine;

public enum LicenseCheck {
    None,
    GoogleLVL,
    ZirconiaSamsung
}

public enum AppStore {
    Amazon,
    GooglePlay,
    SamsungApps
}

public enum VersionType {
	Lite,
	HD,
	SE
}

public enum PlatformType {
	Desktop,
	Mobile
}
