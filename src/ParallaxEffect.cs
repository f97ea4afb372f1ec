/*
 * Eases the object's local position toward an offset opposite the cursor's position relative to
 * the screen centre.
 */
using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    [SerializeField] private float distanceRange = 75f;
    [SerializeField] private float speed = 2f;

    private Vector2 startPosition;

    void Start()
    {
        startPosition = transform.localPosition;    
    }

    void FixedUpdate()
    {
        Vector3 mousePosition = Input.mousePosition;


        Vector2 screenSpaceCenter = new Vector2(Screen.width / 2, Screen.height / 2);

        float t = speed * Time.deltaTime;

        // Offsets are fractions of the screen size. A cursor at the right edge of a 1920-wide
        // screen gives 0.5, which moves the target 37.5 units left when distanceRange is 75.
        float xOffset = (mousePosition.x - screenSpaceCenter.x) / Screen.width;
        float zOffset = (mousePosition.y - screenSpaceCenter.y) / Screen.height;
        Vector2 range = new Vector2(-xOffset, -zOffset);

        transform.localPosition = Vector2.Lerp(transform.localPosition, startPosition + (range * distanceRange), t);

    }
}
