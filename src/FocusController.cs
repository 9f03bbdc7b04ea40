/*
 * Moves the object along arcs between random points placed around its starting position. Init
 * builds the point list from the range fields and starts the first journey; Update then advances
 * the arc while _bUpdateMove is set. When a journey finishes, prepareNewTarget starts the next one
 * at once, so the motion never ends by itself.
 */
using UnityEngine;

public class FocusController : MonoBehaviour
{

    public int _iTotalPositions;

    public float _fRangeMinX;
    public float _fRangeMaxX;
    public float _fRangeMinY;
    public float _fRangeMaxY;

    private float _fPositionX;
    private float _fPositionY;

    private float _fTime;
    private float _fJourneyLength;
    private float _fJourneyTime = 0.6f;

    public bool _bInit;
    public bool _bUpdateMove;

    private bool _bPlusX;
    private bool _bPlusY;

    Vector3[] _v3FocusPosition;

    private Vector3 _v3MyPosition;
    private Vector3 _v3PosCenter;
    private Vector3 _v3PositionStart;
    private Vector3 _v3PositionEnd;
    private Vector3 _v3RiseCenter;
    private Vector3 _v3SelCenter;

    public void Awake()
    {
        if (_bInit)
        {
            Init();
            // Clears the flag so that Awake runs Init only once.
            _bInit = !_bInit;
            return;
        }
    }

    void Update()
    {
        if (_bUpdateMove)
            updateMove();
    }

    public void Init()
    {
        init();
        prepareNewTarget();
    }

    private void init()
    {
        _v3MyPosition = transform.position;
        _v3FocusPosition = new Vector3[_iTotalPositions];

        for (int i = 0; i < _iTotalPositions; i++)
        {
            // Random.Range with integers excludes its upper bound, so X is made positive when a
            // roll of 0 to 99 is divisible by a divisor of 1 to 3; Y uses a divisor of 5 to 7,
            // which makes positive Y less frequent.
            _bPlusX = Random.Range(0, 100) % Random.Range(1, 4) == 0 ? true : false;
            _bPlusY = Random.Range(0, 100) % Random.Range(5, 8) == 0 ? true : false;
            _fPositionX = Random.Range(_fRangeMinX, _fRangeMaxX);
            _fPositionY = Random.Range(_fRangeMinY, _fRangeMaxY);

            if (!_bPlusX)
                _fPositionX *= (-1);
            if (!_bPlusY)
                _fPositionY *= (-1);

            // Points are offsets from the current position, with z always -3.
            _v3FocusPosition[i] = new Vector3 ((transform.position.x) + _fPositionX, (transform.position.y) + _fPositionY, -3);
        }
 
    }

    //Samotny pohyb vektorom
    private void updateMove()
    {
        float sfracJourney = (Time.time - _fTime) / _fJourneyTime;

        // The center is the sum of the start and end points, not their midpoint; both ends are
        // taken relative to it, slerped, and then shifted back.
        _v3PosCenter = _v3PositionStart + _v3PositionEnd;
        _v3RiseCenter = _v3PositionStart - _v3PosCenter;
        _v3SelCenter = _v3PositionEnd - _v3PosCenter;

        transform.position = Vector3.Slerp(_v3RiseCenter, _v3SelCenter, sfracJourney);
        transform.position += _v3PosCenter;

        // Vector3.Slerp clamps the fraction to 1, so the last step lands on the end point before
        // the next target is chosen.
        if (sfracJourney > 1)
        {
            _bUpdateMove = false;
            prepareNewTarget();
        }

    }

    private void prepareNewTarget()
    {
        _fTime = Time.time;
        _fJourneyTime = 2f;
        _v3PositionStart = transform.position;
        // Any stored point can be chosen, including the one just reached.
        _v3PositionEnd =  _v3FocusPosition [Random.Range (0, _v3FocusPosition.Length)];
        _bUpdateMove = true;
    }
}
