/*
 * Base of the cat movement scripts: where the cat is heading and where it leaves, the Start and
 * FixedUpdate that a movement script overrides, and turning the sprite to face the destination.
 */
using UnityEngine;

public abstract class MovementBase : MonoBehaviour
{
    public Transform destination;
    public Transform exit;

    protected virtual void Start()
    {
    }

    protected virtual void FixedUpdate()
    {
    }

    protected void UpdateSpriteDirection()
    {
        Vector3 scale = transform.localScale;
        scale.x = destination.position.x < transform.position.x ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        transform.localScale = scale;
    }
}
