/*
 * Holds three shared string constants so each value is written in one place.
 */
using UnityEngine;

public class SC_Tags {

	public const string DRAG_OBJECT = "DragObject";
	public const string USE_OBJECT = "UseObject";
	public const string SURFACE = "Surface";

}
