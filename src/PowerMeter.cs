/*
 * Drives the throw-power readout on the game canvas. Awake finds the digit text spots, seventeen
 * arrow images and aim circle by scene path. Start clears the readout, hides the arrows and picks
 * the normal or slow-meter sprites, and callers then show the arrows and feed in power values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PowerMeter : MonoBehaviour
{
	LevelManager		lm;
	
	[SerializeField]
	private Sprite[]    powerDisplay;       //0 is normal, 1 is slow mode
	[SerializeField]
	private Sprite[]	powerArrowDisplay;
	
	GameObject		powerTensObj;
	GameObject		powerOnesObj;
	GameObject		AimCircle;
	/// <summary>
	/// The size 17 must match the scene objects PowerArrow0 to PowerArrow16, since Awake fills
	/// every slot by that name.
	/// </summary>
	GameObject[] 	powerArrows = new GameObject[17];
	
	void Awake( ) 
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		AimCircle = GameObject.Find("AimCircle");
		
		powerTensObj = GameObject.Find("GameCanvas/Power/tensSpot");
		powerOnesObj = GameObject.Find("GameCanvas/Power/onesSpot");
		
		for( int i = 0; i < powerArrows.Length; ++i )
			powerArrows[i] = GameObject.Find("GameCanvas/Power/PowerArrow" + i);
	}
	
	// Use this for initialization
	void Start( ) 
	{		
		updatePower( 0, true );
		enablePowerArrows( false );
		
		setPowerMeterColor( ( lm.gmScript.slowPowerMeter && !lm.gmScript.inBonusStage ) ? 1 : 0 );
	}
	
	// Update is called once per frame
	void Update( ) 
	{
	}
	
	public void enablePowerArrows( bool enPA )
	{
		for( int i = 0; i < powerArrows.Length; ++i )
			powerArrows[i].SetActive( enPA );
			
		// The aim circle only shows along with the arrows, and never during the bonus stage.
		AimCircle.SetActive( enPA && !lm.gmScript.inBonusStage );
	}
	
	public void updatePower( float power, bool alwaysShow )
	{
		int percent = (int)power;
		
		// For Deverified and Whammy tosses the readout stays frozen unless the power is exactly 0
		// or 99, or the caller forces it.
		if( ( lm.gmScript.slotToss != slotTypes.slotType_Deverified && lm.gmScript.slotToss != slotTypes.slotType_Whammy ) ||
		( power == 0 || power == 99 || alwaysShow ) )
		{
			int tens = percent / 10;
			// Power 57.8 truncates to 57, giving tens 5 and ones 7, which display as "5" and "7%".
			int ones = percent - ( tens * 10 );
			
			powerTensObj.transform.GetComponent<Text>().text = tens.ToString();
			powerOnesObj.transform.GetComponent<Text>().text = ones + "%";
			
			// At power 57.8 this is 9.826, so arrows 0 to 9 get full alpha and the rest are
			// dimmed.
			float numPAOn = ( 17 * ( power/100f ) );
			for( int i = 0; i < powerArrows.Length; ++i )
			{
				Color col = new Color( 255, 255, 255, i < numPAOn ? 1.0f : 0.4f );
				// The last arrow is always overridden with faint black, which turns fully
				// transparent in the bonus stage.
				if( i == ( powerArrows.Length - 1 ) )
					col = new Color( 0, 0, 0, lm.gmScript.inBonusStage ? 0 : 0.35f );
				powerArrows[i].GetComponent<Image>().color = col;
			}
		}
	}
	
	public void setPowerMeterColor( int meterIndex )
	{
		GameObject powerObj = GameObject.Find("GameCanvas/Power");
		
		powerObj.GetComponent<Image>().sprite = powerDisplay[meterIndex];
		
		for( int i = 0; i < powerArrows.Length; ++i )
			powerArrows[i].GetComponent<Image>().sprite = powerArrowDisplay[meterIndex];
	}
}
