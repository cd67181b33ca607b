using UnityEngine;

public class RainCamera : MonoBehaviour
{
    private Material[] rainFxMats = new Material[] { };

    public Vector3 rainFxRotation = new Vector3(90f, 0f, -180f);

    public Transform refTrans; //Tranform to follow in position with

    public Transform rainFxTrans;

    private float rainLerp;

    private bool doRain;

    private bool useAdvancedMode;

    public static RainCamera main;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        rainFxTrans.eulerAngles = rainFxRotation;

        if(LevelInstance.main.customRainMesh != null)
        {
            rainFxTrans.GetComponent<MeshFilter>().mesh = LevelInstance.main.customRainMesh;
        }
    }

    public bool RainActive()
    {
        return doRain;
    }

    void FixedUpdate()
	{
        doRain = !Physics.Linecast(PlayerController.main.transform.position, PlayerController.main.transform.position + new Vector3(0f, 3000f, 0f));

        if(PlayerController.main.playerLookComponent.headUnderwater || PlayerController.main.currentVehicle != null)
        {
            doRain = false;
        }

        // At a 0.02 s step, each update closes 10% of the gap, reaching about 93% after half a
        // second.
        rainLerp = Mathf.Lerp(rainLerp, doRain ? 1f : 0f, 5 * Time.deltaTime);

        rainFxMats = rainFxTrans.GetComponent<MeshRenderer>().sharedMaterials;

        foreach(Material mat in rainFxMats)
        {
            // These are shared materials, so the value changes for every renderer that uses them.
            mat.SetFloat("_RainBlend", rainLerp);
        }

        rainFxTrans.position = refTrans.position + new Vector3(0f, 0f, 0f);

        if(useAdvancedMode)
        {
            FixedUpdateAdvancedMode();
        }
    }

    void FixedUpdateAdvancedMode()
    {
        if (!refTrans.gameObject.activeSelf)
            return;

        rainFxTrans.position = refTrans.position + new Vector3(0f, 0f, 0f);

        transform.position = refTrans.position;
        transform.localEulerAngles = new Vector3(-90f, 0f, -180f);
    }
}
