/*
 * Two enums: a share button's display states and its share targets.
 */
using Steamworks;
using UnityEngine;
public enum ButtonShareState {
	isClosed,
	isIcon,
	isShareWindows
}
 public enum ShareType {
	Native,
	Facebook,
	Twitter,
	Whatsapp
}
