/*
 * On Start, treats the device as low-powered when any one of these holds: at most two cores, under
 * 1100 MHz, or under 700 MB of memory. It then sets a flag on GFM.UIM and turns off the snow and
 * tile particles.
 */
using UnityEngine;

public class PowerCheck : MonoBehaviour {

    [Header("Fluff kiler")]
    public GameObject snowParticles;
    public GameFlowManager GFM;

	// Use this for initialization
	public void Start () {
        Debug.Log(SystemInfo.processorCount);
        Debug.Log(SystemInfo.processorFrequency);

        if(SystemInfo.processorCount <= 2 || SystemInfo.processorFrequency < 1100 || SystemInfo.systemMemorySize < 700)
        {
            GFM.UIM.itIsFucked = true;
            snowParticles.SetActive(false);
            GFM.GM.empty.DisableParticles();
            GFM.GM.straight.DisableParticles();
            GFM.GM.corner.DisableParticles();
        }
	}
	
}
