using UnityEngine;

public class TrainAttachFog : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y,
            PlayerController.main.transform.position.z);
    }
}
