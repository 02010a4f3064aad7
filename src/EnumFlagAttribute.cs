/*
 * Carries no data; a PropertyAttribute that only tags serialized fields.
 */
using UnityEngine;
public class EnumFlagAttribute : PropertyAttribute {
	
	public EnumFlagAttribute () {
	
	}
	
	}
