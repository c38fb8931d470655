using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so the component does nothing at runtime.
/// </summary>
public class RandomClients : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
