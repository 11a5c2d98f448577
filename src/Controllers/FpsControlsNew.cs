/*
 * Turns touch or mouse input into first-person movement and looking for a CharacterController,
 * once per frame. In touch mode, a finger that lands on the left half of the screen acts as a
 * movement stick and one on the right half as a look pad; their results are kept in
 * LeftFingerInput and RightFingerInput. Update first applies rotation, then picks land or water
 * movement from the InWaterMode and UnderWaterMode flags, which this class only reads. It then
 * adds the carried jump velocity, moves the controller, adds to PlayerWalked and plays sounds.
 * Jump is a one-frame request, cleared at the end of each unlocked Update.
 */
using System;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class FpsControlsNew : MonoBehaviour
    {
        public CharacterController CharacterContr { get; set; }

        public Transform CameraPivot;

        /// <summary>
        /// Used in two ways: as the vertical jump speed and as the degrees-per-unit multiplier for
        /// touch look input in SetCurrentRotation.
        /// </summary>
        private const float JumpSpeed = 15;
        /// <summary>
        /// Added on top of the raw finger offset: 0 keeps it as is, 1 doubles it.
        /// </summary>
        public float SensivityMult;
        public float MovementOriginX;
        public float MovementOriginY;
        public float RotationX;
        public float RotationY;
        /// <summary>
        /// Pitch limits in degrees for RotationY. They are applied only when auto-aim is not
        /// steering the camera.
        /// </summary>
        public int MinimumY = -20;
        public int MaximumY = 20;
        /// <summary>
        /// Offset in pixels that gives full stick deflection. With 100 and SensivityMult 0, a
        /// 50-pixel drag gives an input of length 0.5.
        /// </summary>
        public int MoveStickDiff = 100;

        /// <summary>
        /// Yaw at Start. RotationX is an offset added to it, so RotationX 0 keeps the spawn facing.
        /// </summary>
        public float OriginalRotation;
        public float SpeedAmount;
        private float _onAirTime;
        public float Speed = 4;

        /// <summary>
        /// Velocity per second, rebuilt every frame by MovePlayer or MovePlayerInWater before
        /// _velocityJ is added and the result is scaled by frame time.
        /// </summary>
        public Vector3 MoveDirection;
        private GameObject _skyCamera;

        /// <summary>
        /// Touch-down point for each side. The stick offset is measured from it, so the stick
        /// centres wherever the finger lands.
        /// </summary>
        public Vector2 LeftFingerCenter;
        public Vector2 RightFingerCenter;

        public Vector2 MDiff;

        /// <summary>
        /// x is strafe and y is forward, each in the range -1..1. Only y drives swimming and step
        /// sounds.
        /// </summary>
        public Vector2 LeftFingerInput;
        /// <summary>
        /// While walking, this is a per-frame look delta. In a car, it is a stick deflection that
        /// stays while the finger rests.
        /// </summary>
        public Vector2 RightFingerInput;

        private Transform _thisTransform;
        private PlayerViewController _playerViewController;

        public bool SwimMode;
        public bool UnderWaterMode;
        public bool InWaterMode;
        [SerializeField] private bool jumpingEnabled = true;

        public bool PcControlsMode;

        private Vector3 _currentMousePos;
        private Vector3 _prevMousePos;

        public bool Jump;
        /// <summary>
        /// Jump and fall velocity carried across frames. Its y gains gravity while airborne and is
        /// read on landing to work out fall damage.
        /// </summary>
        private Vector3 _velocityJ;
        /// <summary>
        /// Unit direction from the camera pivot to the auto-aim target, or zero. It is reset in
        /// every SetCurrentRotation, so movement code sees this frame's value.
        /// </summary>
        private Vector3 _manualViewVector;

        /// <summary>
        /// -1 means no finger is tracked for that side.
        /// </summary>
        private int _rightFingerId = -1;
        private int _leftFingerId = -1;
        public bool Locked;
        private float _prevSpeedAmount;
        private float _stepSoundTime;
        /// <summary>
        /// True once the mid-air jump is spent. It is cleared whenever the controller is grounded.
        /// </summary>
        private bool _doubleJump;
        [SerializeField]
        private bool _doubleJumpingEnabled;
        /// <summary>
        /// Latched swim state decided in CheckSwimMode. It can stay true at the surface after the
        /// flags change.
        /// </summary>
        private bool _isSwimming;
        private bool _runMode;

        /// <summary>
        /// Setting it forces the stick to full forward (0,1), or releases it to zero, at once.
        /// </summary>
        public bool RunMode
        {
            get { return _runMode; }
            set
            {
                _runMode = value;
                LeftFingerInput = RunMode ? new Vector2(0,1) : new Vector2(0,0);
            }
        }

        // Use this for initialization
        private void Start()
        {
            _thisTransform = GetComponent<Transform>();
            CharacterContr = GetComponent<CharacterController>();
            _playerViewController = GetComponent<PlayerViewController>();

            // Captured once, so RotationX works relative to the starting yaw.
            OriginalRotation = _thisTransform.rotation.eulerAngles.y;
            Jump = false;
            _doubleJump = false;

            // Both mouse positions start equal, so the first PC-mode frame produces zero rotation.
            _prevMousePos = Input.mousePosition;
            _currentMousePos = Input.mousePosition;
            _onAirTime = 0;
        }

        /// <summary>
        /// Only affects rotation in touch mode. ProcessTouches overwrites it on the next
        /// right-finger move, rest or release.
        /// </summary>
        public void MakeRotationOffset(float x, float y)
        {
            RightFingerInput.x = x;
            RightFingerInput.y = y;
        }

        // Update is called once per frame
        private void Update()
        {
            // A locked controller does nothing, not even clearing Jump, so a pending jump survives
            // until unlock.
            if(Locked) return;

            if (!PcControlsMode)
            {
                ProcessTouches();
            }
            else if (RunMode)
            {
                // In PC mode run mode is re-asserted every frame, because no touch release resets
                // it here.
                LeftFingerInput = new Vector2(0, 1);
            }

            if (!_playerViewController.InCar)
            {
                // Rotation runs first, so MovePlayer uses this frame's facing and auto-aim vector.
                // CheckSwimMode runs before the land/water choice.
                SetCurrentRotation();
                CheckSwimMode();

                if (!_isSwimming)
                {
                    MovePlayer();
                }
                else
                {
                    MovePlayerInWater();
                }

                // Jump velocity goes on top of the base movement.
                MoveDirection += _velocityJ;
                // Converts the per-second velocity into this frame's displacement.
                var frameDelta = MoveDirection * Time.smoothDeltaTime;
                CharacterContr.Move(frameDelta);
                // Counts only the horizontal part of the requested step, not the distance the
                // controller actually moved after collisions.
                _playerViewController.PlayerWalked += new Vector2(frameDelta.x, frameDelta.z).magnitude;

                PlayMoveSounds();

                // Limits a jump request to the one frame it was raised in.
                Jump = false;
            }
            else
            {
                // In a car, only the sky camera follows the pivot. The body is neither rotated nor
                // moved.
                RotateSkyCamera();
            }
        }

        private void ProcessTouches()
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // The side is decided at touch-down, by which half of the screen the finger
                    // first lands in.
                    if (touch.position.x < Screen.width/2)
                    {
                        _leftFingerId = touch.fingerId;
                        LeftFingerCenter = touch.position;
                    }
                    else
                    {
                        _rightFingerId = touch.fingerId;
                        RightFingerCenter = touch.position;
                    }
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    // On move, the side is tested again by the current position. A stick finger
                    // dragged past mid-screen stops steering until it comes back.
                    if (touch.position.x < Screen.width/2)
                    {
                        // Setting movevector
                        if (!RunMode)
                        {
                            if (_leftFingerId == touch.fingerId)
                            {
                                // Example: centre (100,100), finger (160,180) gives MDiff (60,80).
                                // With SensivityMult 0.5 this becomes (90,120), length 150, which
                                // is 150% capped to 100. The input is then (0.6,0.8).
                                MDiff = touch.position - LeftFingerCenter;
                                MDiff += MDiff*SensivityMult;
                                var deflectionPercent = MDiff.magnitude*100/MoveStickDiff;
                                if (deflectionPercent > 100)
                                    deflectionPercent = 100;
                                LeftFingerInput = MDiff.normalized*deflectionPercent/100;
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
                            // Setting look direction
                            if (!_playerViewController.InCar)
                            {
                                // Scaled by frame time here, then multiplied by JumpSpeed in
                                // SetCurrentRotation. A 20-pixel delta at 0.033 s and
                                // SensivityMult 0 gives about 0.66, which is about 10 degrees.
                                RightFingerInput =
                                    (touch.deltaPosition + touch.deltaPosition*SensivityMult)*Time.smoothDeltaTime;
                            }
                            else
                            {
                                // In a car, the right side becomes a second stick, measured from
                                // its own touch-down point.
                                MDiff = touch.position - RightFingerCenter;
                                MDiff += MDiff*SensivityMult;
                                var deflectionPercent = MDiff.magnitude*100/MoveStickDiff;
                                if (deflectionPercent > 100)
                                    deflectionPercent = 100;
                                RightFingerInput = MDiff.normalized*deflectionPercent/100;
                            }
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Stationary)
                {
                    // A resting look finger stops the turn. In a car the stick keeps its deflection.
                    if (_rightFingerId == touch.fingerId && !_playerViewController.InCar)
                    {
                        RightFingerInput = new Vector2(0, 0);
                    }
                }
                else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                {
                    if (touch.fingerId == _leftFingerId)
                    {
                        // Forgets the stick finger, so later moves from the same id are ignored
                        // until a new touch begins.
                        _leftFingerId = -1;
                        // Movement stops unless run mode holds it at full forward.
                        LeftFingerInput = RunMode ? new Vector2(0, 1) : new Vector2(0, 0);
                    }
                    if (touch.fingerId == _rightFingerId)
                    {
                        _rightFingerId = -1;
                        // Viewing
                        RightFingerInput = new Vector2(0, 0);
                    }
                }
            }
        }

        private void SetCurrentRotation()
        {
            if (!PcControlsMode)
            {
                // Touch input adds to the accumulated angles: RightFingerInput.x of 0.2 turns the
                // yaw by 3 degrees this frame.
                RotationX += (RightFingerInput.x*JumpSpeed);
                RotationY += (RightFingerInput.y*JumpSpeed);
            }
            else
            {
                _currentMousePos = Input.mousePosition;

                var delta = _currentMousePos - _prevMousePos;
                // Mouse look is 0.5 degree per pixel of cursor travel, so a 10-pixel move turns 5
                // degrees.
                RotationX += delta.x*0.5f;
                RotationY += delta.y*0.5f;

                _prevMousePos = _currentMousePos;
            }

            // Setting character transform

            _manualViewVector = Vector3.zero;

            // Auto-aim points the pivot straight at the nearby animal. RotationX and RotationY
            // keep accumulating, but they are neither applied nor clamped while it is active.
            if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
            {
                var v = _playerViewController.NearAnimal.CachedTransform.position;
                // Raises the aim point from the animal's origin by its own offset.
                v.y += _playerViewController.NearAnimal.AutoAimYOffset;
                _manualViewVector = v - CameraPivot.transform.position;
                _manualViewVector = Vector3.Normalize(_manualViewVector);
                CameraPivot.forward = _manualViewVector;
            }
            else
            {
                RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);

                // Each frame covers 80% of the remaining gap, which smooths the motion. Yaw turns
                // the whole body, while the negated pitch tilts only the pivot, so a positive
                // RotationY looks up.
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.Euler(0, OriginalRotation + RotationX, 0), 0.8f);
                CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation,
                    Quaternion.Euler(-RotationY, 0, 0), 0.8f);
            }

            // Keeps the sky camera aligned with the player's view after every rotation change.
            RotateSkyCamera();
        }

        private void RotateSkyCamera()
        {
            // The sky camera is looked up lazily. On the frame it is found it is not rotated;
            // alignment starts on the next call.
            if (_skyCamera != null)
            {
                _skyCamera.transform.rotation = CameraPivot.transform.rotation;
            }
            else
            {
                _skyCamera = _playerViewController.GameManager.WorldController.DayTimeController.SkyboxCamera;
            }
        }

        private void CheckSwimMode()
        {
            // Swimming starts only once underwater. After surfacing it stays on until the
            // controller touches ground, and leaving the water ends it at once.
            if (InWaterMode)
            {
                if (UnderWaterMode)
                {
                    _isSwimming = true;
                }
                else
                {
                    if (_isSwimming && CharacterContr.isGrounded)
                        _isSwimming = false;
                }
            }
            else
            {
                _isSwimming = false;
            }
        }

        private void PlayMoveSounds()
        {
            // Sounds play only for forward input above 0.1, so backing up or strafing alone is
            // silent.
            if (LeftFingerInput.y <= 0.1f || Speed <= 0.1f)
                return;
            // The countdown runs only between sounds. When it reaches zero, a sound plays and the
            // interval is reloaded.
            if (_stepSoundTime <= 0)
            {
                if (UnderWaterMode)
                {
                    _playerViewController.GameManager.SoundManager.PlaySound("breathing_underwater", null);
                    // The underwater interval grows with speed: Speed 4 means one breath every 4
                    // seconds.
                    _stepSoundTime = Speed;
                }
                else if (InWaterMode)
                {
                    _playerViewController.GameManager.SoundManager.PlaySound("swimming", null);
                    // With Speed 4, swim sounds come every 0.75 s and footsteps every 0.5 s.
                    _stepSoundTime = 3/Speed;
                }
                else
                {
                    if (CharacterContr.isGrounded)
                        _playerViewController.GameManager.SoundManager.PlaySound("ground_step_" + UnityEngine.Random.Range(0,2), null);
                    _stepSoundTime = 2/Speed;
                }
            }
            else
            {
                _stepSoundTime -= Time.deltaTime;
            }
        }

        private void MovePlayer()
        {
            // Normal walking rotates stick input by the body's facing. Under auto-aim, movement
            // follows the aim vector, scaled by forward input only, so strafe is ignored and the
            // path can tilt vertically.
            if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
            {
                // Rotate movement vector to player facing side
                MoveDirection = _thisTransform.TransformDirection(new Vector3(LeftFingerInput.x, 0, LeftFingerInput.y));
            }
            else
            {
                MoveDirection = _manualViewVector*LeftFingerInput.y;
            }
            MoveDirection *= Speed;

            // Set animation based on movement speed

            SpeedAmount = MoveDirection.magnitude;
            // SpeedAmount is taken before gravity is added. The animation is refreshed only when
            // it changes.
            if (_prevSpeedAmount != SpeedAmount)
            {
                if (_playerViewController != null)
                    _playerViewController.UpdateMovementAnimation();
                _prevSpeedAmount = SpeedAmount;
            }

            // Add gravity
            MoveDirection += Physics.gravity;

            // Check if character is in air

            if (CharacterContr.isGrounded)
            {
                // Landing restores the mid-air jump.
                _doubleJump = false;
                if (Jump && jumpingEnabled)
                {
                    // A jump keeps a third of the current velocity for momentum, then sets the
                    // upward speed to JumpSpeed.
                    _velocityJ = CharacterContr.velocity/3;
                    _velocityJ.y = JumpSpeed;
                }
                else
                {
                    // Fall damage applies on the first grounded frame when the carried fall speed
                    // exceeds three quarters of gravity. With gravity -9.81, a _velocityJ.y of
                    // -14.715 gives 1.5 × 20, which is 30 damage.
                    if (_velocityJ.y < Physics.gravity.y*0.75f)
                    {
                        _playerViewController.MakeDamage(_velocityJ.y/Physics.gravity.y*20);
                    }
                    _velocityJ = new Vector3(0, 0, 0);
                }
            }
            else
            {
                // At most one extra jump per airtime, and only when double jumping is enabled.
                if (!_doubleJump && Jump && _doubleJumpingEnabled)
                {
                    _velocityJ = CharacterContr.velocity/3;
                    _velocityJ.y = JumpSpeed;
                    _doubleJump = true;
                }
                // Gravity acts as an acceleration on the carried velocity only while airborne.
                _velocityJ.y += Physics.gravity.y*Time.smoothDeltaTime;
            }
        }

        private void MovePlayerInWater()
        {
            if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
            {
                // The swim direction follows the camera, so looking down dives.
                MoveDirection = CameraPivot.transform.forward.normalized;
            }
            else
            {
                MoveDirection = _manualViewVector;
            }

            if (!UnderWaterMode)
            {
                // At the surface, any view flatter than 0.2 downward, including looking up, is
                // flattened to horizontal. The swimmer stays on the surface unless aiming clearly
                // down.
                if (MoveDirection.y > -0.2f)
                {
                    MoveDirection.y = 0;
                }
                MoveDirection.Normalize();
            }
            else
            {
                // Underwater, no jump or fall velocity is carried.
                _velocityJ = Vector3.zero;
            }

            // Backward input is ignored, so the stick can only push forward in water.
            if (LeftFingerInput.y < 0)
                LeftFingerInput.y = 0;

            // Swimming is half the walking speed: Speed 4 at full forward moves 2 units per
            // second.
            MoveDirection *= Speed*0.5f*LeftFingerInput.y;
        }
    }
}
