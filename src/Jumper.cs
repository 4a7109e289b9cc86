using UnityEngine;

/// <summary>
/// Trigger that hands a player ball over to jump mode: gravity is switched off and the ball's
/// current z becomes the jump's base.
/// </summary>
public class Jumper : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Rigidbody>().useGravity = false;
            other.gameObject.GetComponent<Mover>().startZPos = other.gameObject.transform.position.z;
            other.gameObject.GetComponent<Mover>().jump = true;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
