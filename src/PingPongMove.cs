using UnityEngine;

public class PingPongMove : MonoBehaviour
{
    public Transform pos1;
    public Transform pos2;

    private Vector3 lastPos;

    [Range(0f, 1f)]  // Restringe o valor do slider no inspetor entre 0 e 1
    public float speed = 1;

    public bool faceMovementDirection;

    // Start is called before the first frame update
    void Start()
    {
        lastPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong makes t run 0→1→0 repeatedly, so the object sweeps pos1→pos2→pos1; at speed 0.5
        // each leg takes 2 seconds.
        float t = Mathf.PingPong(Time.time * speed, 1f);
        transform.position = Vector3.Lerp(pos1.position, pos2.position, t);

        if(faceMovementDirection)
        {
            // Only a drop in x turns it 180°; equal x counts as facing forward.
            if(lastPos.x > transform.position.x)
            {
                transform.localRotation = Quaternion.Euler(0, 180, 0);
            }else
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            lastPos = transform.position;
        }
    }
}
