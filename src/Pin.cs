using UnityEngine;

/// <summary>
/// On the pin prefab. Once Spawner.Fire lets the pin simulate, it flies up until it reaches the
/// "Rotator", less the radius, then sticks there, counts itself and lets the next shot fire.
/// </summary>
public class Pin : MonoBehaviour
{
    [SerializeField]
    private float speed = 20f;

    [SerializeField]
    private float radius = 1f;

    private Rigidbody2D rb;
    private Transform rotator;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rotator = GameObject.Find("Rotator").transform;
    }

    void Update()
    {
        if (!rb.simulated)
            return;

        float y = transform.position.y + speed * Time.deltaTime;
        float stop = rotator.position.y - radius;
        if (y < stop)
        {
            transform.position = new Vector3(transform.position.x, y, 0);
            return;
        }

        transform.position = new Vector3(transform.position.x, stop, 0);
        transform.parent = rotator;
        rb.simulated = false;
        Statics.PinCount++;
        Spawner.fireActive = true;
    }
}
