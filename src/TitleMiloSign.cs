using UnityEngine;

public class TitleMiloSign : MonoBehaviour 
{
    private const float blinkFreq = 1.0f;
    private float blinkTimer = blinkFreq;
	private bool lightOn;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		blinkTimer -= Time.deltaTime;
		if(blinkTimer < 0.0f)
		{
			blinkTimer = blinkFreq;
			lightOn = !lightOn;
			transform.Find("light").gameObject.SetActive(lightOn);
		}
	}
}
