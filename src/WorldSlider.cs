/*
 * Drags this object horizontally, opposite to the first touch's x movement, on every frame the
 * touch moves. When that touch ends with an x delta above 5, the current x is rounded to the
 * nearest multiple of goalGrid to form a goal, which is then clamped between minimum (0) and
 * maximum (80).
 */
using UnityEngine;

public class WorldSlider : MonoBehaviour
{
    public int goalGrid;
    public float speed;
    private float minimum ;
    private float maximum = 80;
    private float goal ;

	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 touchDelta = Input.GetTouch(0).deltaPosition;
                // Translate works in local space by default, so a finger moving 10 pixels right
                // moves the object 10 units left.
                transform.Translate(-touchDelta.x, 0,0);
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Vector2 touchDelta = Input.GetTouch(0).deltaPosition;

                if (touchDelta.x > 5)
                {
                    // goalGrid must be non-zero. For example x = 130 with goalGrid 50 rounds 2.6
                    // to 3, giving a goal of 150, which the clamp below cuts to 80.
                    goal = Mathf.Round(transform.position.x/goalGrid) * goalGrid;
                    Vector2 currentPos = transform.position;
                    currentPos.x = Mathf.Lerp(transform.position.x, goal, speed * Time.deltaTime);
                    goal = Mathf.Clamp(goal, minimum, maximum);
                }
                if (touchDelta.x < -5)
                {
                    
                    
                }
            }
        } 
    }
}
