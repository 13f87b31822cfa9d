using UnityEngine;

public class QT_LightFlicker : MonoBehaviour 
{
    public float minFlickerSpeed = 0.01f;		// Minimum Speed the flicker will use
    public float maxFlickerSpeed = 0.1f;		// Maximum Speed the flicker will use
	
	public float minLightIntensity = 0.7f;		// Minimum Light Intensity
    public float maxLightIntensity = 1.0f;		// Maximum Light Intensity
	
	void Start () 
	{
		StartCoroutine(Flicker());
	}
	
	/// <summary>
	/// Needs a Light on the same object. Runs until the object is disabled or destroyed, changing
	/// intensity every 0.01 to 0.1 seconds.
	/// </summary>
	private System.Collections.IEnumerator Flicker()
	{
		while(true)
		{
            GetComponent<Light>().intensity = Random.Range(minLightIntensity, maxLightIntensity);
            yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
		}
	}
}
