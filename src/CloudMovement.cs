/*
 * Drifts a cloud left and, once it passes Limit, respawns it at Reenter with a random height and
 * pace.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour
{
    [SerializeField]
    protected GameObject Cloud;

    [SerializeField]
    protected float Limit;

    [SerializeField]
    protected float Reenter;

    private float speed = 4;

    private void Awake()
    {
        speed = UnityEngine.Random.Range(2f, 4f);
    }

    void Update()
    {
        // speed divides the step, so a speed of 2 moves half a unit per second and 4 moves a
        // quarter.
        Cloud.transform.Translate(Vector3.left * Time.deltaTime/ speed) ;

        if (Cloud.transform.position.x < Limit)
        {
            Cloud.transform.localPosition = new Vector3(Reenter, UnityEngine.Random.Range(0.24f, 3.3f), 0);
            speed = UnityEngine.Random.Range(2f, 4f);
        }
    }
}
