/*
 * Shifts a ring once at start by a random distance within ±range, along the local axis chosen by
 * orientation.
 */
using UnityEngine;

public class Bullseye : MonoBehaviour 
{
	enum placementTypes{horizontal, vertical, diagonal, reversediagonal};

	[SerializeField] placementTypes orientation;
	[SerializeField] float range = 11.0f;

	void Start () 
	{
		//switch rings from their local 0 position randomly (align to the range of the platform they're on)
		float randPos = Random.Range(-range, range);
		switch(orientation)
		{
		case (placementTypes.horizontal):
		{
			transform.Translate(Vector3.right * randPos);
			break;
		}
		case (placementTypes.vertical):
		{
			transform.Translate(Vector3.forward * randPos);
			break;
		}
		case (placementTypes.diagonal):
		{
			// Moves by randPos on both axes, so the distance travelled is about 1.41 times
			// randPos; with range 11 it can reach about 15.6 units.
			transform.Translate((Vector3.right + Vector3.forward) * randPos);
			break;
		}
		case (placementTypes.reversediagonal):
		{
			transform.Translate((-Vector3.right + Vector3.forward) * randPos);
			break;
		}
		default:
		{
			break;
		}
		}
	}
}
