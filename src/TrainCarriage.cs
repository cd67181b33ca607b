using UnityEngine;

public class TrainCarriage : MonoBehaviour
{
    public Renderer[] validRenderers;

    // Start is called before the first frame update
    public void Start()
    {

    }
}
