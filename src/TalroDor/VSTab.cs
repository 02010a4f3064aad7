/*
 * Names two UI tabs, Welcome and ShareSettings, as an enum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor
{
	public enum VSTab{Welcome, ShareSettings}
}
