/*
 * Animates a saw sprite along a cut line. SetCutLine orders the two ends and chooses a direction
 * and pose. StartAnimationFromTo then shows the saw, and Update moves it toward the end at a fixed
 * speed with a bobbing offset. On arrival the saw hides itself and invokes the stored callback;
 * StopAnimation hides it early and drops the callback. SetCutLine has to come before
 * StartAnimationFromTo, because Update moves from the stored start toward the stored destination.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SawController : MonoBehaviour
{
    private const float Z_POSITION = 1.1f;
    private const float SPEED = 2;

    private bool m_active;
    private SawDirection m_direction;
    private Vector2 m_start;
    private Vector2 m_destination;
    /// <summary>
    /// The position on the line itself. The bobbing offset is applied only to the displayed
    /// position, so it never builds up here.
    /// </summary>
    private Vector2 m_positionOnLineTowardsDestination;
    private Action m_endAnimationCallback;

    public void SetCutLine(Vector2 from, Vector2 to)
    {
        Vector2 left,
                right;

        // The start point is 'from' when it is above 'to', or left of it on a horizontal line;
        // otherwise the ends are swapped.
        if (from.y > to.y || (from.y == to.y && from.x <= to.x))
        {
            left = from;
            right = to;
        }
        else
        {
            left = to;
            right = from;
        }

        // For example, from (0, 0) and to (1, 2): 0 > 2 fails and the y values differ, so the saw
        // starts at (1, 2) and ends at (0, 0). Assigning a Vector2 sets z to 0 until Update writes
        // Z_POSITION.
        transform.position = left;

        m_positionOnLineTowardsDestination = left;
        m_start = left;
        m_destination = right;

        // The direction is derived from the ordered ends, where the start is never below the end.
        m_direction = GetSawDirection(left, right);
        RotateSaw();
    }

    /// <summary>
    /// The callback runs once, when Update sees the saw reach the destination.
    /// </summary>
    public void StartAnimationFromTo(Action callback)
    {
        m_endAnimationCallback = callback;
        m_active = true;
        GetComponent<Renderer>().enabled = true;
    }

    public void StopAnimation()
    {
        m_endAnimationCallback = null;
        GetComponent<Renderer>().enabled = false;
        m_active = false;
    }

    /// <summary>
    /// This and GetEndPoint return the ordered ends, which can be swapped relative to the arguments
    /// given to SetCutLine.
    /// </summary>
    public Vector2 GetStartPoint()
    {
        return m_start;
    }

    public Vector2 GetEndPoint()
    {
        return m_destination;
    }

    private void Start()
    {
        // The saw stays hidden until StartAnimationFromTo.
        GetComponent<Renderer>().enabled = false;
    }

    private void Update()
    {
        if (m_active)
        {
            Vector2 endPosition = Vector2.zero;
            // Until MoveVector reports arrival, the on-line position advances and the displayed
            // position adds the bobbing offset at z = Z_POSITION.
            if (!MoveVector(m_positionOnLineTowardsDestination, m_destination, out endPosition))
            {
                m_positionOnLineTowardsDestination = endPosition;
                Vector2 endPositionSawDance = ApplyUpDownMovement(m_positionOnLineTowardsDestination);
                transform.position = new Vector3(endPositionSawDance.x, endPositionSawDance.y, Z_POSITION);
            }
            else
            {
                // m_active is cleared before the callback runs, so later frames do nothing. The
                // saw is left at its last displayed position.
                GetComponent<Renderer>().enabled = false;
                m_active = false;
                m_endAnimationCallback.Invoke();
            }
        }
    }

    private bool MoveVector(Vector2 from, Vector2 to, out Vector2 moved)
    {
        // MoveTowards steps at most SPEED × deltaTime (2 units per second) and lands exactly on
        // the destination once it is within one step, so the exact comparison is met. Only x is
        // checked for horizontal lines and only y for the others. On each ordered line the checked
        // coordinate differs between the ends, so it matches only at the destination.
        moved = Vector2.MoveTowards(from, m_destination, SPEED * Time.deltaTime);
        if (m_direction == SawDirection.HORIZONTAL)
        {
            return moved.x == to.x;
        }
        return moved.y == to.y;
    }

    /// <summary>
    /// Same x gives VERTICAL and same y gives HORIZONTAL; otherwise the start's x decides. For
    /// example, (1, 2) to (0, 0) gives FROM_RIGHT_CORNER_TO_BOTTOM.
    /// </summary>
    private SawDirection GetSawDirection(Vector2 from, Vector2 to)
    {
        if (from.x == to.x)
        {
            return SawDirection.VERTICAL;
        }
        if (from.y == to.y)
        {
            return SawDirection.HORIZONTAL;
        }
        if (from.x < to.x)
        {
            return SawDirection.FROM_LEFT_CORNER_TO_BOTTOM;
        }
        return SawDirection.FROM_RIGHT_CORNER_TO_BOTTOM;
    }

    private void RotateSaw()
    {
        switch (m_direction)
        {
            case SawDirection.HORIZONTAL:
                transform.localScale = new Vector3(1, 1, transform.localScale.z);
                transform.rotation = Quaternion.Euler(0, 180, -45);
                break;
            case SawDirection.FROM_LEFT_CORNER_TO_BOTTOM:
                // Only this pose mirrors the sprite with a negative x scale; every case keeps the
                // existing z scale.
                transform.localScale = new Vector3(-1, 1, transform.localScale.z);
                transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            case SawDirection.VERTICAL:
                transform.localScale = new Vector3(1, 1, transform.localScale.z);
                transform.rotation = Quaternion.Euler(0, 0, 45);
                break;
            case SawDirection.FROM_RIGHT_CORNER_TO_BOTTOM:
                transform.localScale = new Vector3(1, 1, transform.localScale.z);
                transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            default:
                throw new ArgumentException("Not implemented rotation for " + m_direction.ToString());
        }
    }

    private Vector2 ApplyUpDownMovement(Vector2 v)
    {
        // nextHeight swings between −1 and 0 with a period of 2π / 8, about 0.79 seconds.
        // Subtracting it from y, as for HORIZONTAL, lifts the saw by up to one unit.
        float nextHeight = Mathf.Sin(Time.time * 8) * 0.5f - 0.5f;
        switch (m_direction)
        {
            case SawDirection.HORIZONTAL:
                return new Vector2(v.x, v.y - nextHeight);
            case SawDirection.FROM_LEFT_CORNER_TO_BOTTOM:
                return new Vector2(v.x - nextHeight, v.y - nextHeight);
            case SawDirection.VERTICAL:
                // Adding the non-positive nextHeight to x shifts the vertical saw left by up to
                // one unit.
                return new Vector2(v.x + nextHeight, v.y);
            case SawDirection.FROM_RIGHT_CORNER_TO_BOTTOM:
                return new Vector2(v.x + nextHeight, v.y - nextHeight);
            default:
                throw new ArgumentException("Not implemented rotation for " + m_direction.ToString());
        }
    }

    public enum SawDirection
    {
        HORIZONTAL,
        FROM_LEFT_CORNER_TO_BOTTOM,
        VERTICAL,
        FROM_RIGHT_CORNER_TO_BOTTOM
    }
}
