/*
 * Holds two Inspector-set values, a drag height and a move-HUD flag, and has no behaviour of its
 * own.
 */
using UnityEngine;

public class DragHeight : MonoBehaviour {
	public float dragHeight;
	public bool withMoveHud;
}
