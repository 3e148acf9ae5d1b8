/*
 * Has no fields or methods and adds no behaviour to its object.
 */
using UnityEngine;

public class SC_PumpkinHelper : MonoBehaviour {
}
