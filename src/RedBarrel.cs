/*
 * Makes a barrel a one-shot explosive. A damageSphere entering its trigger, or a direct call,
 * scores the hit through the level manager and may blast a nearby Milo away. It then spawns two
 * explosion effects, launches a linked rigidbody and removes the barrel shortly after.
 */
using UnityEngine;

public class RedBarrel : MonoBehaviour
{
	[SerializeField]
	private GameObject explosionPrefab;
	
	[SerializeField]
	private GameObject wwExplosionPrefab;
	
	[SerializeField]
	private GameObject applyForceTo;
	
	/// <summary>
	/// Set on the first explosion so the score, effects and force happen only once per barrel.
	/// </summary>
	private bool exploded;
	
	private LevelManager lm;
	
	// Use this for initialization
	void Start( ) 
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	
	// Update is called once per frame
	void Update( ) 
	{
		
	}
	
	void OnTriggerEnter( Collider coll )
	{
		if( !exploded && coll.gameObject.tag == "damageSphere" )
			explodeBarrel( true );
	}
	
	/// <summary>
	/// Passing false skips the check on Milo's distance.
	/// </summary>
	public void explodeBarrel( bool checkMiloBlast )
	{
		GameObject miloObj = GameObject.Find("Milo");
	
		if( !exploded )
		{
			exploded = true;
			lm.barrelHit( );
			
			if( checkMiloBlast && !miloObj.GetComponent<TheTossed>().permaDead )
			{
				// If Milo's in the middle of the explosion, he's a goner
				float rad = lm.gmScript.slotToss == slotTypes.slotType_BigBang ? 5 : 4;
				float dist = Vector3.Distance( transform.position, miloObj.transform.position );
				// Milo is blasted only when strictly closer than 4 units, or 5 during a BigBang
				// toss.
				if( dist < rad )
				{
					Debug.Log( "milo blasted from alien barrel. dist: " + dist );
					miloObj.GetComponent<TheTossed>().blastMiloAwayFrom( transform.position );
				}
			}
			
			Vector3 pos = transform.position;
			// Both effects spawn one unit above the barrel's origin.
			pos.y++;
			
			GameObject expEff = Instantiate(explosionPrefab, pos, Quaternion.identity);
			expEff.transform.Rotate(new Vector3(90, 0, 0));
			
			if( lm.gmScript.slotToss == slotTypes.slotType_BigBang )
				expEff.transform.localScale = expEff.transform.localScale * 1.25f;
			
			expEff = Instantiate(wwExplosionPrefab, pos, Quaternion.identity);
			expEff.transform.Rotate(new Vector3(90, 0, 0));   
			
			if( applyForceTo )
			{
				Rigidbody rb = applyForceTo.GetComponent<Rigidbody>();
				if( rb )
				{
					rb.isKinematic = false;
					rb.useGravity = true;
					
					Vector3 dir = ( rb.transform.position - transform.position );
					dir = dir.normalized;
					// After normalising, the vertical part is replaced by 0.6 so the push always
					// lifts. An object due east gets a force of (3000, 1800, 0).
					dir.y = 0.6f;
					rb.AddForce(dir*3000);
					Debug.Log( "force applied to:" + applyForceTo.name );
				}
			}
			
			// The barrel lingers for 0.15 seconds after the effects spawn.
			Destroy( gameObject, 0.15f );
		}
	}
}
