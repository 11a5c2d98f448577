/*
 * Moves and turns a first-person CharacterController from two touch zones, or from mouse look when
 * KeyControls is set. Each Update reads input into LeftFingerInput and the look angles, then
 * points the camera pivot from those angles or, in auto-aim, straight at the nearby animal. It
 * then builds a walking or swimming velocity, adds jump velocity and moves the character. Other
 * components steer it through public fields: Locked stops all of this, Jump requests a
 * single-frame jump, and the water flags switch to swimming rules. Step, swim and breathing sounds
 * are timed from the same movement input.
 */
using UnityEngine;
using Assets.Scripts.Models;

public class FpsControls : MonoBehaviour
{
    private const float
        jumpSpeed = 15.0f;

    public Transform CameraPivot;
    public float Speed = 4f;
    public float SensivityMult;

    /// <summary>
    /// Finger travel in pixels from the touch start that counts as full stick deflection.
    /// </summary>
    public int MoveStickDiff = 100;
    public float MovementOriginX;
    public float MovementOriginY;

    public int MinimumY = -20;
    public int MaximumY = 20;

    public Vector2 LeftFingerCenter = new Vector2();
    public Vector2 MDiff = new Vector2();

    public Vector2 LeftFingerInput = new Vector2();
    public Vector2 RightFingerInput = new Vector2();

    public GUITexture MoveOutline;
    public GUITexture MovePad;

    public float SpeedAmount;
    private float _prevSpeedAmount;

    public float RotationX = 0.0f;
    public float RotationY = 0.0f;

    public float OriginalRotation;

    public Vector3 MoveDirection = Vector3.zero;
    private bool jumpingEnabled = true;
    public bool Jump = false;
    private bool canJump = true;
    public bool Locked;
    private bool _runMode;
    public bool SwimMode;

    public bool UnderWaterMode;
    public bool InWaterMode;
    public bool KeyControls;
    private Vector3 _currentMousePos;
    private Vector3 _prevMousePos;
    private int _rightFingerId;
    private int _leftFingerId;

    public bool RunMode
    {
        get { return _runMode; }
        set
        {
            _runMode = value;
            // Turning run mode on holds full forward input; turning it off clears the input.
            LeftFingerInput = RunMode ? new Vector2(0, 1) : new Vector2();
        }
    }

    private GUITexture jumpButton;
    private bool _doubleJump;
    private Vector3 _velocityJ = new Vector3();
    bool doubleJumpingEnabled;

    private Transform _thisTransform;
    private CharacterController _character;
    private PlayerViewController _playerViewController;
    private Vector3 cameraVelocity = Vector3.zero;
    private Vector3 velocity = Vector3.zero;

    private void Start()
    {
        _thisTransform = GetComponent<Transform>();
        _character = GetComponent<CharacterController>();
        _playerViewController = GetComponent<PlayerViewController>();

        // Start yaw; RotationX is added to it, so look input is relative to the starting heading.
        OriginalRotation = _thisTransform.rotation.eulerAngles.y;

        Jump = false;
        _doubleJump = false;
        _prevMousePos = Input.mousePosition;
        _currentMousePos = Input.mousePosition;
    }

    private bool _isSwimming;
    private float _stepSoundTime;

    private void Update()
    {
        if (Locked)
            return;

        if (!KeyControls)
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Touches that begin on the left half of the screen drive movement relative to
                    // where they began; those on the right half drive looking.
                    if (touch.position.x < (Screen.width / 2))
                    {
                        _leftFingerId = touch.fingerId;
                        LeftFingerCenter = touch.position;
                    }
                    else
                    {
                        _rightFingerId = touch.fingerId;
                    }
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    if (touch.position.x < (Screen.width / 2))
                    {
                        if (!RunMode)
                        {
                            if (_leftFingerId == touch.fingerId)
                            {
                                // The offset, boosted by SensivityMult, becomes a percentage of
                                // MoveStickDiff capped at 100: with MoveStickDiff 100 and no
                                // boost, an offset of (30, 40) gives input (0.3, 0.4), and (90,
                                // 120) is capped to (0.6, 0.8).
                                MDiff = (touch.position - LeftFingerCenter);
                                MDiff += MDiff * SensivityMult;
                                float len = (MDiff.magnitude * 100) / MoveStickDiff;
                                if (len > 100) len = 100;
                                LeftFingerInput = (MDiff.normalized * len) / 100;
                            }
                        }
                        else
                        {
                            LeftFingerInput = new Vector2(0, 1);
                        }
                    }
                    else
                    {
                        if (_rightFingerId == touch.fingerId)
                        {
                            RightFingerInput = (touch.deltaPosition + (touch.deltaPosition * SensivityMult)) * Time.smoothDeltaTime;
                        }
                    }
                }
                else if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
                {
                    if (touch.fingerId == _leftFingerId)
                    {
                        _leftFingerId = -1;
                        LeftFingerInput = new Vector2();
                    }

                    if (touch.fingerId == _rightFingerId)
                    {
                        _rightFingerId = -1;
                        RightFingerInput = new Vector2();
                    }
                }
            }
        }
        else
        {
            if (RunMode) LeftFingerInput = new Vector2(0, 1);
        }

        
        if (!KeyControls)
        {
            // Touch look is multiplied by 25; mouse look adds the raw pixel movement since the
            // previous frame.
            RotationX += (RightFingerInput.x) * 25;
            RotationY += (RightFingerInput.y) * 25;
        }
        else
        {
            _currentMousePos = Input.mousePosition;
            var dif = _currentMousePos - _prevMousePos;
            RotationX += dif.x;
            RotationY += dif.y;
            _prevMousePos = _currentMousePos;
        }

        Vector3 autoAimForward = Vector3.zero;
        
        if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
        {
            autoAimForward = _playerViewController.NearAnimal.gameObject.transform.position - CameraPivot.transform.position;
            autoAimForward = Vector3.Normalize(autoAimForward);
        }
        
        if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
        {
            // Pitch is clamped only outside auto-aim. Both rotations move 10% of the way to their
            // targets each frame, so the smoothing speed depends on frame rate.
            RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, OriginalRotation + RotationX, 0), 0.1f);
            CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation, Quaternion.Euler(-RotationY, 0, 0), 0.1f);
        }
        else
        {
            CameraPivot.forward = autoAimForward;
        }
        
        if (InWaterMode)
        {
            // Swimming starts once under water; after surfacing it ends only on touching ground or
            // leaving the water.
            if (UnderWaterMode)
            {
                _isSwimming = true;
            }
            else if (_isSwimming && _character.isGrounded)
            {
                _isSwimming = false;
            }
        }
        else
        {
            _isSwimming = false;
        }

        if (!_isSwimming)
        {
            if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
            {
                // In auto-aim only forward input counts, applied along the line to the animal.
                MoveDirection = _thisTransform.TransformDirection(new Vector3(LeftFingerInput.x, 0, LeftFingerInput.y));
            }
            else
            {
                MoveDirection = (autoAimForward * LeftFingerInput.y);
            }

            MoveDirection *= Speed;
            // Measured before gravity is added, so only input changes trigger the animation
            // update.
            SpeedAmount = MoveDirection.magnitude;

			if (_prevSpeedAmount != SpeedAmount)
			{
                if (_playerViewController != null)
				    _playerViewController.UpdateMovementAnimation();

			    _prevSpeedAmount = SpeedAmount;
			}

            // Gravity is added as a fixed velocity each frame; airborne fall speed builds up in
            // _velocityJ.y instead.
            MoveDirection += Physics.gravity;

            if (_character.isGrounded)
            {
                _doubleJump = false;
                if (Jump && jumpingEnabled)
                {
                    // A jump keeps a third of the current velocity and sets upward speed to
                    // jumpSpeed; on the ground without a jump the extra velocity resets to zero.
                    _velocityJ = _character.velocity / 3;
                    _velocityJ.y = jumpSpeed;
                }
                else _velocityJ = new Vector3(0, 0, 0);
            }
            else
            {
                // A second jump is allowed once per airtime and rearmed on landing.
                if (!_doubleJump && Jump && doubleJumpingEnabled)
                {
                    _velocityJ = _character.velocity / 3;
                    _velocityJ.y = jumpSpeed;
                    _doubleJump = true;
                }

                _velocityJ.y += Physics.gravity.y * Time.smoothDeltaTime;
            }
        }
        else
        {
            if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
            {
                MoveDirection = CameraPivot.transform.forward.normalized;
            }
            else
            {
                MoveDirection = autoAimForward;
            }

            if (!UnderWaterMode)
            {
                // At the surface, a view direction pointing down less steeply than -0.2 is
                // flattened so the swimmer stays level; under water the full 3D direction is kept.
                if (MoveDirection.y > -0.2f)
                    MoveDirection.y = 0;

                MoveDirection.Normalize();
            }

            // Backward input is clamped to zero, writing LeftFingerInput itself, so swimming only
            // goes forward, at half Speed.
            if(LeftFingerInput.y < 0.0f) LeftFingerInput.y = 0.0f;

            MoveDirection *= Speed * 0.5f * LeftFingerInput.y;
        }

        MoveDirection += _velocityJ;

        _character.Move(MoveDirection * Time.smoothDeltaTime);

        // The sound timer counts down only while forward or back input is held. With Speed 4,
        // breathing plays every 4 seconds, swim strokes every 0.75 and steps every 0.5.
        // Random.Range on ints picks ground_step_0 or ground_step_1, and the step timer resets
        // even when airborne and silent.
        if (LeftFingerInput.y != 0 && Speed > 0)
        {
            if (_stepSoundTime <= 0)
            {
                if (UnderWaterMode)
                {
                    _playerViewController.GameManager.SoundManager.PlaySound("breathing_underwater");
                    _stepSoundTime = Speed;
                }
                else if (InWaterMode)
                {
                    _playerViewController.GameManager.SoundManager.PlaySound("swimming");
                    _stepSoundTime = 3f / Speed;
                }
                else
                {
                    if(_character.isGrounded)
                        _playerViewController.GameManager.SoundManager.PlaySound("ground_step_" + Random.Range(0, 2));
                    _stepSoundTime = 2f / Speed;
                }
            }
            else
            {
                _stepSoundTime -= Time.deltaTime;
            }
        }


        // Each Jump request lasts a single frame.
        Jump = false;
    }
}
