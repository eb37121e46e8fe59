/*
 * Keeps a player's aim marker inside the camera view. The view edges are recomputed from the main
 * camera every frame, and the mouse or joystick moves the marker, clamped to those edges.
 * OnCrosshairCreated must link a player before the move methods run, because they read its isDead
 * and do nothing once it is dead. The object persists across scene loads.
 */
using UnityEngine;

public class PlayerCrosshair : MonoBehaviour
{
    PlayerController playerController;
    public Sprite[] targetImages;

    private float distance;
    private float rightBorder;
    private float leftBorder;
    private float topBorder;
    private float bottomBorder;

    void Awake()
    {
      DontDestroyOnLoad(gameObject);
    }


    // Use this for initialization
    void Start()
    {
			// Depth from the camera to the crosshair, so that viewport corners map to world points
			// in the crosshair's plane.
			distance = (transform.position - Camera.main.transform.position).z;
    }

    public void OnCrosshairCreated(PlayerController playerController)
    {
        this.playerController = playerController;
    }

    // Update is called once per frame
    void Update()
    {
			// The edges follow the camera as it moves; viewport (0,0) is bottom-left and (1,1) is
			// top-right.
			rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
			leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
			topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;
			bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;
    }

    public void SetMousePosition(Vector3 mousePosition)
    {
        if (playerController == null)
        {
            return;
        }

        // Ignored until a player is linked; z is forced to 0.
        transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
    }

    public void MoveByMouse(float posX, float posY)
    {
      // Absolute placement: with a right border of 8, a mouse at x 9 puts the crosshair at 8.
      if(!playerController.isDead) {
        if (posX > rightBorder)
          posX = rightBorder;

        if (posX < leftBorder)
          posX = leftBorder;

        if (posY > topBorder)
          posY = topBorder;

        if (posY < bottomBorder)
          posY = bottomBorder;

        transform.position = new Vector2(posX, posY);
      }
    }

    public void MoveByJoystickController(float posX, float posY, float velocity)
    {
      if(!playerController.isDead) {
        // Relative placement: the stick is an offset scaled by velocity, so x 2 with stick 1 and
        // velocity 0.5 gives 2.5 before clamping.
        posX = transform.position.x + (posX * velocity);
        posY = transform.position.y + (posY * velocity);

        if (posX > rightBorder)
          posX = rightBorder;

        if (posX < leftBorder)
          posX = leftBorder;

        if (posY > topBorder)
          posY = topBorder;

        if (posY < bottomBorder)
          posY = bottomBorder;
        transform.position = new Vector2(posX, posY);
      }
    }
}
