/*
 * Moves the local Hero from the input system's Player.Move action and publishes its movement
 * state. Awake stores this instance in current and subscribes to UI.current.controls, so
 * UI.current must exist first. The callbacks keep the latest input vector in move. FixedUpdate
 * passes it to Move, which translates the transform and sets the four compass flags. Update turns
 * those flags and any selected target into Hero.current's moving, movingDirection and facing.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class PlayerMobility : MonoBehaviour
{
    public static PlayerMobility current;
    public float speed;
    public bool north, south, east, west;
    public int facingDirection;
    const float _indicatorTimeout = .25f;
    public float xMax, yMax;
    public float scaler;
    float moveRight;
    float moveLeft;
    float moveUp;
    float moveDown;


    public Texture aTexture;
    string pmDebug;

    bool touchMoved;
    bool moved;


    Vector2 move;


    private void Awake()
    {
        current = this;
        UI.current.controls.Player.Move.performed += ctx => move = ctx.ReadValue<Vector2>();
        UI.current.controls.Player.Move.canceled += ctx => move = Vector2.zero;
    }

    private void OnEnable()
    {
        UI.current.controls.Player.Enable();
    }

    private void OnDisable()
    {
        UI.current.controls.Player.Disable();
    }

    private void FixedUpdate()
    {
        if (touchMoved == false && Hero.current.CanMove())
        {
            // This scaling only matters for the sign, since Move normalizes the vector and applies
            // speed and deltaTime itself. Any non-zero input therefore moves at full speed. A zero
            // vector moves nothing but still clears the flags.
            Vector3 movementVector = new Vector3(move.x, move.y, 0) * speed * Time.deltaTime;
            Move(movementVector);
        }
    }



    void Update()
    {
        // Copies the state left by the latest FixedUpdate into Hero.current every frame.
        Hero.current.moving = moved;
        Hero.current.movingDirection = GetMovingDirection();
        Hero.current.facing = GetFacingDirection();

    }

    public int GetMovingDirection()
    {
        // 0 = N, 1 = NE, 2 = E, 3 = SE, 4 = S, 5 = SW, 6 = W, 7 = NW
        if (north == true && east == false && west == false)
        {
            return 0;
        }
        else if (north == true && east == true)
        {
            return 1;
        }
        else if (east == true && north == false && south == false)
        {
            return 2;
        }
        else if (south == true && east == true)
        {
            return 3;
        }
        else if (south == true && east == false && west == false)
        {
            return 4;
        }
        else if (south == true && west == true)
        {
            return 5;
        }
        else if (west == true && north == false && south == false)
        {
            return 6;
        }
        else if (north == true && west == true)
        {
            return 7;
        }
        else
        {
            return Hero.current.movingDirection;
        }
    }

    public int GetFacingDirection()
    {
        if (Hero.current.selectedGameObject != null)
        {
            Transform MyPos = transform;
            Transform ObjPos = Hero.current.selectedGameObject.transform;

            // The deltas point from the selected object to this object, using the centres of their
            // renderer bounds.
            float deltaX = MyPos.GetComponent<Renderer>().bounds.center.x - ObjPos.GetComponent<Renderer>().bounds.center.x;
            float deltaY = MyPos.GetComponent<Renderer>().bounds.center.y - ObjPos.GetComponent<Renderer>().bounds.center.y;

            // Atan gives -90 to 90 degrees, and the quadrant fixes below lift the angle into 0 to
            // 360. Directly above the target, deltaX 0 gives +infinity and 90 degrees, so facing
            // is 4. Directly below, the angle is -90 + 360 = 270, so facing is 0. Coinciding
            // centres give 0/0 = NaN, every comparison fails, and the final else returns
            // movingDirection.
            double tileDegrees = Mathf.Atan(deltaY / deltaX);
            tileDegrees = tileDegrees * 57.29577791868205;

            // Q1
            if (deltaY >= 0 && deltaX < 0)
                tileDegrees += 180;

            // Q2
            if (deltaY < 0 && deltaX < 0)
                tileDegrees += 180;

            // Q4
            if (deltaY < 0 && deltaX >= 0)
                tileDegrees += 360;

            // Modifer for slope outside of zone, by wrapping at y axis, causing a plus 180 on atan function
            // Change removes the oddity where the character rotates while ignoring the target, when targeting things that cross the zero of the y axis

            // Rotated to appropriate essentially 45 degree intervals
            if (tileDegrees < 22.5 || tileDegrees >= 337.5)
            {
                // An angle of 0 means this object is east of the target, so it faces west (6).
                // Each further 45-degree band lowers the direction by one, wrapping from 0 to 7.
                return 6;
            }
            else if (tileDegrees >= 22.5 && tileDegrees < 67.5)
            {
                return 5;
            }
            else if (tileDegrees >= 67.5 && tileDegrees < 112.5)
            {
                return 4;
            }
            else if (tileDegrees >= 112.5 && tileDegrees < 157.5)
            {
                return 3;
            }
            else if (tileDegrees >= 157.5 && tileDegrees < 202.5)
            {
                return 2;
            }
            else if (tileDegrees >= 202.5 && tileDegrees < 247.5)
            {
                return 1;
            }
            else if (tileDegrees >= 247.5 && tileDegrees < 292.5)
            {
                return 0;
            }
            else if (tileDegrees >= 292.5 && tileDegrees < 337.5)
            {
                return 7;
            }
            else
            {
                return Hero.current.movingDirection;
            }
        }
        else
        {
            return Hero.current.movingDirection;
        }
    }

    public void Move(Vector3 movementVector)
    {
        // Don't move while talking to someone
        if (UI.current.playersPanel.activeInHierarchy == true)
        {
            // Returning here also leaves the compass flags and moved as they were.
            return;
        }

        // The modifiers multiply. Soaring and hobbled together give 1.1 × 0.25 = 0.275 of normal
        // speed, and stealth scales that again by Hero._stealthSpeedModifer.
        float speedModifier = 1f;
        if (Hero.current.watchHowISoar == true)
        {
            speedModifier = 1.1f;
        }

        float hobbleModifier = 1f;
        if (Hero.current.hobbled == true)
        {
            hobbleModifier = .25f;
        }
            
        float stealthModifier = 1f;
        if (Hero.current.stealthed == true)
        {
            stealthModifier = Hero._stealthSpeedModifer;
        }
            
        transform.Translate(speed * movementVector.normalized * Time.deltaTime * speedModifier * hobbleModifier * stealthModifier);
        

        // The flags come only from the signs of the input, so a diagonal sets one vertical and one
        // horizontal flag. North and south are never both true, and neither are east and west.
        if (movementVector.y > 0)
        {
            north = true;
            south = false;
        }
        else if (movementVector.y < 0)
        {
            north = false;
            south = true;
        }
        else
        {
            north = false;
            south = false;
        }

        if (movementVector.x > 0)
        {
            east = true;
            west = false;
        }
        else if (movementVector.x < 0)
        {
            east = false;
            west = true;
        }
        else
        {
            east = false;
            west = false;
        }

        // moved is true whenever any flag is set, and Update copies it to Hero.current.moving.
        if (north == true || south == true || east == true || west == true)
        {
            moved = true;
        }
        else
        {
            moved = false;
        }

    }

}
