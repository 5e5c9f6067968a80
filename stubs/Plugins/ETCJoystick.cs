// Stand-in for the touch-joystick asset (not its code): only the type, since Trio holds one in a public
// field and the level switches the touch controls' canvas off.
using UnityEngine;

public class ETCJoystick : MonoBehaviour {
}
