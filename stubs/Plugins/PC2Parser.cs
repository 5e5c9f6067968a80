// Stand-in for the point-cache mesh animator asset (not its code): it keeps the frame rate that
// WindMeter sets on the flag.
using UnityEngine;

public class PC2Parser : MonoBehaviour {
	public float framerate;
}
