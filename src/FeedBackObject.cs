/*
 * Flies a pooled UI marker from its spawn point to a target along a randomised curve and pays out
 * currency when it lands. init sets the target and picks a curve control point, addCallbacks
 * attaches deploy, travel and arrive handlers, and Update moves the object each frame until it is
 * within 0.1 units of the target. On arrival it runs the arrive handlers, credits the amount,
 * detaches the handlers it added and calls Ready.
 */
using System;
using UnityEngine;
using WelbeVel.Audio;
using WelbeVel.Pool.Impl;

public class FeedBackObject : PoolableItem
{
    private Vector3 _endPosition;
    private Vector3 _curvePosition;
    private Vector3 _curveMovePosition;
    private Vector3 _tempStartPosition;
    private bool _move;
    private FeedBackInfo.FeedBackType _currencyType;
    private int _speed;
    private ulong _amount;
    private RectTransform rectTransform;

    private Action OnDeploy;
    private Action<GameObject> OnTravel;
    private Action<FeedBackObject> OnArrive;

    /// <summary>
    /// Copies of the handlers added through addCallbacks, kept so removeCallbacks can detach
    /// exactly those.
    /// </summary>
    private Action _SaveOnDeploy;
    private Action<GameObject> _SaveOnTravel;
    private Action<FeedBackObject> _SaveOnArrive;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (_move)
        {
            moveCurve(_speed, 100);

            Debug.DrawLine(transform.position, _endPosition, Color.green);

            // Vector2.Distance ignores z, so only the gap in the x-y plane counts toward arrival.
            if (Vector2.Distance(rectTransform.position, _endPosition) < 0.1f)
            {
                if (OnArrive != null)
                {
                    OnArrive(GetComponent<FeedBackObject>());
                }

                addCurrency();

                _move = false;

                // Handlers are detached before the travel call below, so travel handlers added
                // through addCallbacks do not run on the arrival frame.
                removeCallbacks();

                Ready();
            }

            if (OnTravel != null)
            {
                OnTravel(gameObject);
            }
        }
    }

    public void init(Vector3 posToMoveTo, FeedBackInfo.FeedBackType currencyData, int speed, ulong amount, int curveOffsetX, int curveOffsetY)
    {
        _move = true;
        _endPosition = posToMoveTo;
        _currencyType = currencyData;
        _speed = speed;
        _amount = amount;
        _tempStartPosition = transform.position;
        _curvePosition = calculateCurvePosition(rectTransform.position, posToMoveTo, curveOffsetX, curveOffsetY);
    }

    public void addCallbacks(Action deploy, Action<GameObject> travel, Action<FeedBackObject> arrive)
    {
        if (deploy != null)
        {
            OnDeploy += deploy;
            _SaveOnDeploy += deploy;
        }

        if (travel != null)
        {
            OnTravel += travel;
            _SaveOnTravel += travel;
        }

        if (arrive != null)
        {
            OnArrive += arrive;
            _SaveOnArrive += arrive;
        }

        // Fires every deploy handler currently attached, including ones from an earlier
        // addCallbacks call on the same flight.
        if (OnDeploy != null)
        {
            OnDeploy();
        }
    }

    private void removeCallbacks()
    {
        OnDeploy -= _SaveOnDeploy;
        OnTravel -= _SaveOnTravel;
        OnArrive -= _SaveOnArrive;

        _SaveOnDeploy = null;
        _SaveOnTravel = null;
        _SaveOnArrive = null;
    }

    private void addCurrency()
    {
        if (_currencyType == FeedBackInfo.FeedBackType.Cash)
        {
            // The ulong amount is cast to int, so values above int.MaxValue do not keep their
            // size.
            Account.Instance.SoftCurrency += (int)_amount;
        }
        else if (_currencyType == FeedBackInfo.FeedBackType.Gold)
        {
            Account.Instance.HardCurrency += (int)_amount;
        }
    }

    private Vector3 calculateCurvePosition(Vector3 start, Vector3 end, float xOffset, float yOffset, float randomOffset = 0.5f)
    {
        if (start.y < end.y)
        {
            // Example: start (0,0), end (0,10), xOffset 5 and yOffset 3 give y between 1.5 and 2.5
            // and x between 4.5 and 5.5, bending the path out to one side below the midpoint.
            float offsetCenterY = start.y + ((end.y - start.y) / 2f);
            float newY = UnityEngine.Random.Range(offsetCenterY - randomOffset, offsetCenterY + randomOffset) - yOffset;
            float newX = UnityEngine.Random.Range(xOffset - randomOffset, xOffset + randomOffset) + start.x;
            return new Vector3(newX, newY, 0f);
        }
        else if (start.y >= end.y)
        {
            float offsetCenterY = end.y + ((start.y - end.y) / 2f);
            float newY = UnityEngine.Random.Range(offsetCenterY - randomOffset, offsetCenterY + randomOffset) + yOffset;
            // When moving down or level, the sideways offset is start.x plus 1.5 to 2.5, and
            // xOffset is not used.
            float newX = getRandomLeftCurve(randomOffset) + start.x;
            return new Vector3(newX, newY, 0f);
        }

        return Vector3.zero;
    }

    private void moveCurve(float speed, int curveWeight)
    {
        // The object creeps toward the control point at speed/curveWeight per second (speed 40
        // with weight 100 gives 0.4), while the control point slides to the target at full speed;
        // the final step pulls toward that moving point, which bends the path.
        _curveMovePosition = Vector3.MoveTowards(rectTransform.position, _curvePosition, speed / curveWeight * Time.deltaTime);
        _curvePosition = Vector3.MoveTowards(_curvePosition, _endPosition, _speed * Time.deltaTime);

        rectTransform.position = Vector3.MoveTowards(_curveMovePosition, _curvePosition, _speed * Time.deltaTime);
    }

    private float getRandomLeftCurve(float randomOffset)
    {
        return UnityEngine.Random.Range(2f - randomOffset, 2f + randomOffset);
    }

    private float getRandomRightCurve(float randomOffset)
    {
        return -getRandomLeftCurve(randomOffset);
    }
}
