/*
 * Empty component with no behaviour; adding it to an object changes nothing.
 */
using UnityEngine;

public class TextureMemoryDebug : MonoBehaviour {
	
}
