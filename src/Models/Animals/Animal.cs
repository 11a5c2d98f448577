/*
 * Drives one wild animal as a Unity component in one of two modes. A locally simulated animal runs
 * a fear-driven Idle/Walk/Run state machine in OnUpdate, picks destinations in its habitat, asks
 * the A* pathfinder for a route and follows it waypoint by waypoint with a CharacterController,
 * sending position and animation to peers when online. A server-controlled animal only copies the
 * position, rotation and animation code stored by SetPositionManually and SetAnimationManually.
 * Init must run first: it caches the transform and components and subscribes OnPathFound. Hit or
 * OnDamageReceived lowers Health, and OnDeath turns the collider into a loot box and credits the
 * player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Pathfinding;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Animals
{
    public class Animal : MonoBehaviour
    {
        /// <summary>
        /// Identifier sent with each position, animation and damage message about this animal.
        /// </summary>
        public int GlobalId;
        public PlayerViewController Player;
        public AnimalHabitatController Habitat;
        /// <summary>
        /// Squared distance to the local player, so thresholds in this class are squares: 100 means
        /// 10 units and 10000 means 100 units.
        /// </summary>
        public float SqrDistanceToPlayer { get; protected set; } 
        /// <summary>
        /// Squared distance to each online opponent; an entry is added the first time an opponent
        /// is seen and is not removed here.
        /// </summary>
        public Dictionary<OpponentViewController, float> SqrDistanceToPlayers;
        public string AnimalName;
        public float WalkSpeed;
        public float RunSpeed;
        public float AnimalHeight;
        public float AutoAimYOffset;
        public float Health;
        public bool IsDead { get; protected set; }
        /// <summary>
        /// When true, Update only applies state received from the network, and Hit reports damage
        /// instead of resolving death and fear locally.
        /// </summary>
        public bool IsServerControlled { get; set; }
        public AudioSource AudioSoure; 
        public string DeadSound;

        protected CharacterController CharController;
        protected AStarAdHocPathfinder Pathfinder;
        /// <summary>
        /// Remaining path from the pathfinder as boxed Vector3 values; index 0 is the waypoint
        /// being walked to and is removed once it is reached.
        /// </summary>
        protected ArrayList CurrentPathPositions;
        /// <summary>
        /// Current waypoint position, copied from CurrentPathPositions[0] by UpdateWayPoint.
        /// </summary>
        protected Vector3 TargetWaypointPos;

        /// <summary>
        /// True while a path is being followed; cleared when the last waypoint is removed, which
        /// stops CalculateMovement from moving the animal.
        /// </summary>
        protected bool NeedMove;
        /// <summary>
        /// Set while chasing the player directly; Predator uses it to request a fresh path when the
        /// chase ends.
        /// </summary>
        protected bool ChasedPlayer;

        /// <summary>
        /// Fear model: FearAmount grows by deltaTime per frame near a threat until it reaches
        /// MaxFearAmount and shrinks by deltaTime away from one; above AfraidFearAmount the animal
        /// runs.
        /// </summary>
        protected AnimalState CurrentState;
        protected float FearAmount;
        protected float AfraidFearAmount;
        protected float MaxFearAmount;

        protected GameManager GameManager;

        protected Animator AnimatorContr;

        public Transform CachedTransform { get; protected set; }

        // Usefull when online
        protected List<string> AnimationStates = new List<string>();

        /// <summary>
        /// Only for server-controlled animals
        /// (Server controlled for PN client / Player controlled for PN host)
        /// </summary>
        protected Vector3 PositionToSet;
        /// <summary>
        /// Only for server-controlled animals
        /// (Server controlled for PN client / Player controlled for PN host)
        /// </summary>
        protected Quaternion RotationToSet;
        /// <summary>
        /// TargetPoint is the final destination of the current path; CurrentPoint is the position
        /// recorded on the last movement frame, and arrival checks compare the two.
        /// </summary>
        protected Vector3 TargetPoint;
        protected Vector3 CurrentPoint;
        protected Vector3 MoveDirection;
        /// <summary>
        /// The turn toward the current waypoint is interpolated from FromRotation to ToRotation by
        /// RotationTime, which grows by deltaTime from 0, so a turn takes about one second.
        /// </summary>
        protected Quaternion FromRotation;
        protected Quaternion ToRotation;
        protected float MoveSpeed;
        protected float RotationTime;
        /// <summary>
        /// Seconds the animal still stays idle before picking a new destination.
        /// </summary>
        protected float CurrentIdleTime;
        /// <summary>
        /// Total seconds of frames in which the animal moved less than 0.01 units (squared 0.0001);
        /// past 3 seconds it gives up and goes idle.
        /// </summary>
        protected float StuckTime;
        /// <summary>
        /// Squared distance moved on the last movement frame.
        /// </summary>
        protected float PassedDistance;
        /// <summary>
        /// Send PN animal update message each 3 seconds regardless of distance between opponent and animal
        /// </summary>
        protected float ForcedMessageTime;

        // Usefull when online
        protected int CurrentAnimCode; // It changes right after NedeedAnimCode.
        protected int NeededAnimCode; // This one is in sync with update in both animal controller and Update()

        /// <summary>
        /// Must be called once before the first Update, with GameManager set; every later method
        /// reads the components and the path subscription set up here.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;

            CachedTransform = transform;    // not thread safe, but we can guarantee that cach will be initialized in the main thread
            CurrentPoint = CachedTransform.localPosition;
            TargetPoint = CurrentPoint;
            MoveSpeed = WalkSpeed;
            AnimatorContr = GetComponent<Animator>();

            SqrDistanceToPlayer = 1000.0f;
            SqrDistanceToPlayers = new Dictionary<OpponentViewController, float>();

            CurrentAnimCode = NeededAnimCode = 0;
            ForcedMessageTime = 0f;

            StuckTime = 0f;

            CharController = GetComponent<CharacterController>();
            Pathfinder = GetComponent<AStarAdHocPathfinder>();
            // Path results come back through OnPathFound, which fills CurrentPathPositions and
            // starts movement.
            Pathfinder.OnPathFound += OnPathFound;

            // Subclasses override OnInit to supply their own animation list and fear thresholds.
            OnInit();
        }

        /// <summary>
        /// The list order defines the animation codes sent over the network: Idle 0, Walk 1, Run 2,
        /// Death 3. Receivers index AnimationStates with those codes, so both sides need the same
        /// order.
        /// </summary>
        protected virtual void OnInit()
        {
            AnimationStates = new List<string>()
            {
                "Idle", 
                "Walk", 
                "Run",
                "Death"
            };

            SetAnimationState("Idle");
            // The first walk starts after 7 seconds of idling.
            CurrentIdleTime = 7.0f;
            CurrentState = AnimalState.Idle;

            FearAmount = 0.0f;
            // Example: with the player standing within 10 units, fear grows from 0 past 1.0 in
            // about one second, the animal starts running, and fear stops growing once it reaches
            // 2.0.
            AfraidFearAmount = 1.0f;
            MaxFearAmount = 2.0f;
        }

        /// <summary>
        /// Local animals check for death, send a forced sync every 3 seconds and run OnUpdate;
        /// server-controlled ones only mirror received state.
        /// </summary>
        private void Update()
        {
            if (!IsServerControlled)
            {
                if (!IsDead)
                {
                    // This check also catches damage applied by OnDamageReceived, which lowers
                    // Health without resolving death.
                    if (Health <= 0.0f && !IsDead)
                    {
                        IsDead = true;
                        SetAnimationState("Death");
                        OnDeath();
                        // Skipping OnUpdate on the death frame keeps movement and sync from
                        // running for a dead animal; later frames skip it through IsDead.
                        return; // <-- IMPORTANT!!!
                    }

                    // ForcedMessageTime starts at 0, so the first frame sends a full update, then
                    // one follows every 3 seconds.
                    if (ForcedMessageTime <= 0.0f)
                    {
                        SendUpdateForced();
                        ForcedMessageTime = 3.0f;
                    }

                    ForcedMessageTime -= Time.deltaTime;
                    OnUpdate();
                }
            }
            else
            {
                //Position is server controlled.
                CachedTransform.localPosition = PositionToSet;
                CachedTransform.localRotation = RotationToSet;

                // Only a changed code fires an animation, so triggers are not reset and re-fired
                // every frame.
                if (CurrentAnimCode != NeededAnimCode)
                {
                    SetAnimationState(AnimationStates[NeededAnimCode]);
                    CurrentAnimCode = NeededAnimCode;
                }
            }
        }

        /// <summary>
        /// Reduce health by hit.
        /// </summary>
        /// <param name="weapon">Using weapon.</param>
        /// <param name="isGun">Whether the using weapon is a gun.</param>
        public virtual void Hit(ItemBase weapon, bool isGun = false)
        {
            if (IsDead)
            {
                return;
            }

            // Worked example: a melee weapon with 10 DamagePoints, Strength progress 0.5 and Luck
            // progress 0.4 gives 1 + 5 × 0.5 = 3.5, plus a 10% chance (Range returns 0 to 99 and
            // must be below 10) of adding 0.4 × 5 = 2, so 35 or 55 damage. Guns skip the Strength
            // bonus but keep the Luck roll.
            var damagePointMultiplier = 1.0f;
            if (!isGun)
            {
                damagePointMultiplier = 1 + 5 * Player.PlayerStatsManager.UpgradableStats["Strength"].GetProgressToMax();
            }

            var luckAffect = Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax();
            if (UnityEngine.Random.Range(0, 100) < 25 * luckAffect)
            {
                damagePointMultiplier += luckAffect * 5;
            }

            Health -= weapon.DamagePoints * damagePointMultiplier;

            // For a server-controlled animal, local Health is still lowered but death and fear are
            // not resolved here; the damage is sent truncated to an int, so 55.9 is sent as 55.
            if (GameManager.MainMultiplayerController.IsOnline() && IsServerControlled)
            {
                GameManager.MainMultiplayerController.SendAnimalDamaged((int)(weapon.DamagePoints * damagePointMultiplier), GlobalId);
            }
            else
            {
                if (Health <= 0.0f)
                {
                    IsDead = true;
                    SetAnimationState("Death");                    
                    OnDeath();
                }

                // get affrighted after shot
                FearAmount += 4.0f;
            }
        }

        /// <summary>
        /// Used to acknowledge hit reduce health message from server
        /// </summary>
        /// <param name="damagePoints">Received damage points.</param>
        public virtual void OnDamageReceived(int damagePoints)
        {
            if (IsDead)
            {
                return;
            }

            Health -= damagePoints;
            FearAmount += 4.0f;
        }

        /// <summary>
        /// Runs from Hit or Update right after IsDead is set, so it runs once per animal.
        /// </summary>
        protected void OnDeath()
        {
            // The loot box is attached to the first collider found on this object or its children;
            // without one no loot is created.
            var colliderObj = GetComponentInChildren<Collider>();

            if (colliderObj != null)
            {
                SetDeadReward(colliderObj);
            }

            if (!string.IsNullOrEmpty(DeadSound))
            {
                Player.GameManager.SoundManager.PlaySound(DeadSound, AudioSoure);
            }

            // Hunting credit depends on an exact, case-sensitive match of AnimalName; any other
            // name gives no achievement and no PlayerHunted points.
            if (AnimalName == "Deer")
            {
                Player.GameManager.Achievements.IncrementAchievement(AchievementType.BeginnerHunter, 1);
                Player.PlayerHunted += 2;
            }
            else if (AnimalName == "Boar")
            {
                Player.GameManager.Achievements.UnlockAchievement(AchievementType.Hunter);
                Player.PlayerHunted += 3;
            }
            else if (AnimalName == "Bear")
            {
                Player.GameManager.Achievements.IncrementAchievement(AchievementType.ProfessionalHunter, 1);
                Player.PlayerHunted += 4;
            }
            else if (AnimalName == "Rabbit")
            {
                Player.GameManager.Achievements.IncrementAchievement(AchievementType.RabbitLover, 1);
                Player.PlayerHunted += 1;
            }
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so this gives 1 to 2 Meat, 4 to 7 Cloth
        /// and 4 to 7 AnimalFat.
        /// </summary>
        protected virtual void SetDeadReward(Collider colliderObj)
        {
            var box = colliderObj.gameObject.AddComponent<InventoryBox>();
            box.MaxSlots = 8;
            box.InitialItems = new Dictionary<string, int>();
            box.InitialItems["Meat"] = UnityEngine.Random.Range(1, 3);
            box.InitialItems["Cloth"] = UnityEngine.Random.Range(4, 8);
            box.InitialItems["AnimalFat"] = UnityEngine.Random.Range(4, 8);
            box.Name = AnimalName;
            box.Init(Player.GameManager);
            box.Undestroyable = true;
        }

        /// <summary>
        /// Refreshes the squared distances that OnUpdate uses to decide whether to simulate at all
        /// and whether to become afraid.
        /// </summary>
        protected void UpdateSqrDistanceToPlayer()
        {
            SqrDistanceToPlayer = (CachedTransform.localPosition - Player.transform.localPosition).sqrMagnitude;
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                foreach (var opponent in GameManager.MainMultiplayerController.OpponentScripts.Values)
                {
                    // A newly seen opponent gets a placeholder entry and an immediate full update,
                    // so it learns this animal's position and animation without waiting for the
                    // 3-second cycle.
                    if (!SqrDistanceToPlayers.ContainsKey(opponent))
                    {
                        SqrDistanceToPlayers[opponent] = 1000f;
                        SendUpdateForced();
                    }
                    SqrDistanceToPlayers[opponent] = (CachedTransform.localPosition - opponent.transform.localPosition).sqrMagnitude;
                }
            }
        }

        /// <summary>
        /// One frame of the local state machine: refresh distances, adjust fear, switch between Run
        /// and calm states, then handle arrival, idling or movement.
        /// </summary>
        protected virtual void OnUpdate()
        {
            if (!IsDead)
            {
                UpdateSqrDistanceToPlayer();
            }
            bool closeOpponentExist = false;
            bool closeOpponentActionExist = false;
            foreach(var opponentKvp in SqrDistanceToPlayers)
            {
                // Key != null also filters opponents whose objects were destroyed, since destroyed
                // Unity objects compare equal to null. 2500 is 50 units squared and 100 is 10
                // units squared.
                if(opponentKvp.Key != null && opponentKvp.Value < 2500f)
                {
                    closeOpponentExist = true;
                }
                if(opponentKvp.Key != null && opponentKvp.Value < 100f)
                {
                    closeOpponentActionExist = true;
                }
            }
            // Nothing is simulated while the player is over 100 units away and no opponent is
            // within 50, so distant animals stand still.
            if (SqrDistanceToPlayer > 10000.0f && !closeOpponentExist)
                return;

            // Within 10 units the player is told about this animal.
            if (SqrDistanceToPlayer < 100.0f)
                Player.UpdateNearAnimal(SqrDistanceToPlayer, this);

            if (SqrDistanceToPlayer < 100.0f || closeOpponentActionExist)
            {
                if (FearAmount < MaxFearAmount)
                {
                    FearAmount += Time.deltaTime;
                }
            }
            else if (FearAmount > 0)
            {
                FearAmount -= Time.deltaTime;
            }

            // Entering Run changes speed and animation but keeps the current path; the destination
            // is replaced at the next arrival check.
            if (FearAmount > AfraidFearAmount)
            {
                if (CurrentState != AnimalState.Run)
                {
                    CurrentState = AnimalState.Run;

                    MoveSpeed = RunSpeed;
                    SetAnimationState("Run");
                }
            }
            else
            {
                if (CurrentState == AnimalState.Run)
                {
                    // Calming down returns to Idle with a fresh 7-second wait.
                    CurrentState = AnimalState.Idle;

                    MoveSpeed = WalkSpeed;
                    CurrentIdleTime = 7.0f;
                    SetAnimationState("Idle");
                }
            }

            // Arrival means CurrentPoint is within 5 units (25 squared) of TargetPoint.
            if ((TargetPoint - CurrentPoint).sqrMagnitude < 25.0f)
            {
                // A running animal keeps fleeing: each arrival picks another random habitat point
                // and continues at RunSpeed.
                if (CurrentState == AnimalState.Run)
                {
                    UpdateTargetPoint();
                    CurrentIdleTime = 0f;
                    SetAnimationState("Run");
                    MoveSpeed = RunSpeed;
                    return;
                }

                // A walk ends in Idle; CurrentIdleTime was set to 7 when the walk began and is not
                // counted down while walking, so the wait is 7 seconds.
                if (CurrentState == AnimalState.Walk)
                {
                    SetAnimationState("Idle");
                    CurrentState = AnimalState.Idle;
                    return;
                }

                if (CurrentState == AnimalState.Idle)
                {
                    if (CurrentIdleTime > 0.0f)
                    {
                        CurrentIdleTime -= Time.deltaTime;
                    }
                    else
                    {
                        UpdateTargetPoint();
                        CurrentIdleTime = 7.0f;
                        MoveSpeed = WalkSpeed;
                        SetAnimationState("Walk");
                        CurrentState = AnimalState.Walk;
                        return;
                    }
                }
            } else
            {
                // Away from the target, idling counts down the same way, and any moving state
                // follows the path.
                if (CurrentState == AnimalState.Idle)
                {
                    if (CurrentIdleTime > 0.0f)
                    {
                        CurrentIdleTime -= Time.deltaTime;
                    }
                    else
                    {
                        UpdateTargetPoint();
                        CurrentIdleTime = 7.0f;
                        MoveSpeed = WalkSpeed;
                        SetAnimationState("Walk");
                        CurrentState = AnimalState.Walk;
                        return;
                    }
                }
                else
                {
                    CalculateMovement();
                }
            }


        }

        /// <summary>
        /// Move for current animal.
        /// </summary>
        /// <param name="toPlayer">Move to Player, or to pathfinder waypoint</param>
        protected void CalculateMovement(bool toPlayer = false)
        {
            if (!toPlayer)
            {
                if (NeedMove)
                {
                    // Draws the remaining path 1 unit above its waypoints with Debug.DrawLine for
                    // inspection in the editor.
                    if(CurrentPathPositions != null && CurrentPathPositions.Count > 1)
                    {
                        for (int i = 0; i < CurrentPathPositions.Count; i++)
                        {
                            if (i < CurrentPathPositions.Count - 1)
                            {
                                var pos1 = (Vector3)CurrentPathPositions[i];
                                var pos2 = (Vector3)CurrentPathPositions[i + 1];
                                pos1.y += 1f;
                                pos2.y += 1f;
                                Debug.DrawLine(pos1, pos2, Color.red);
                            }
                        }
                    }
                    // Moves toward the waypoint until within 1 unit of it, then advances to the
                    // next waypoint.
                    if (!IsAtNextPosition())
                    {
                        var deltaTime = Time.deltaTime;
                        if (RotationTime < 1.0f)
                        {
                            CachedTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
                            RotationTime += deltaTime;
                        }

                        // Speed is MoveSpeed units per second toward the waypoint; when airborne,
                        // 9.8 is subtracted from the vertical speed each frame rather than
                        // accumulated, so the fall speed stays constant.
                        var moveDir = (TargetWaypointPos - CachedTransform.position).normalized;
                        var move = moveDir * MoveSpeed;

                        if (CharController.isGrounded)
                        {
                            move.y = 0f;
                        }
                        else
                        {
                            move.y -= 9.8f;
                        }
                        CharController.Move(move * deltaTime);

                        // Example: moving 0.005 units in a frame gives a squared distance of
                        // 0.000025, below 0.0001, so that frame's time is added to StuckTime; it
                        // is cleared only when the animal gives up.
                        PassedDistance = (CachedTransform.position - CurrentPoint).sqrMagnitude;
                        CurrentPoint = CachedTransform.position;
                        if (PassedDistance < 0.0001f)
                        {
                            StuckTime += deltaTime;
                        }

                        // Stuck for over 3 seconds in total: idle for 2 seconds, after which
                        // OnUpdate picks a new destination.
                        if (StuckTime > 3f)
                        {
                            SetAnimationState("Idle");
                            CurrentState = AnimalState.Idle;
                            CurrentIdleTime = 2f;
                            StuckTime = 0f;
                            return;
                        }

                        if (GameManager.MainMultiplayerController.IsOnline())
                        {
                            GameManager.MainMultiplayerController.SendAnimalUpdate(CurrentPoint, CachedTransform.localRotation.eulerAngles, GlobalId);
                        }
                    }
                    else
                    {
                        // Drops the reached waypoint; an empty list ends the path, otherwise the
                        // next waypoint and turn are set up.
                        CurrentPathPositions.RemoveAt(0);
                        if (CurrentPathPositions.Count == 0)
                        {
                            NeedMove = false;
                        }
                        else
                        {
                            UpdateWayPoint();
                        }
                    }
                }
            }else
            {
                // Direct chase: face the player at once and move straight at them without
                // pathfinding.
                var deltaTime = Time.deltaTime;
                var moveDir = (Player.CachedTransform.position - CachedTransform.position).normalized;

                CachedTransform.localRotation = Quaternion.LookRotation(moveDir);
                var move = moveDir * MoveSpeed;

                if (CharController.isGrounded)
                {
                    move.y = 0f;
                }
                else
                {
                    move.y -= 9.8f;
                }
                CharController.Move(move * deltaTime);

                PassedDistance = (CachedTransform.position - CurrentPoint).sqrMagnitude;
                CurrentPoint = CachedTransform.position;
                if (PassedDistance < 0.0001f)
                {
                    StuckTime += deltaTime;
                }

                // A stuck chase also clears fear, so the animal calms down instead of retrying at
                // once.
                if (StuckTime > 3f)
                {
                    FearAmount = 0f;
                    SetAnimationState("Idle");
                    CurrentState = AnimalState.Idle;
                    CurrentIdleTime = 2f;
                    StuckTime = 0f;
                    return;
                }

                if (GameManager.MainMultiplayerController.IsOnline())
                {
                    GameManager.MainMultiplayerController.SendAnimalUpdate(CurrentPoint, CachedTransform.localRotation.eulerAngles, GlobalId);
                }
            }
        }

        /// <summary>
        /// Sends the full position and current animation code regardless of distance; does nothing
        /// offline.
        /// </summary>
        public void SendUpdateForced()
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                GameManager.MainMultiplayerController.SendAnimalUpdate(CurrentPoint, CachedTransform.localRotation.eulerAngles, GlobalId);
                GameManager.MainMultiplayerController.SendAnimalAnimationUpdate(CurrentAnimCode, GlobalId);
            }
        }

        /// <summary>
        /// Picks a random valid point in the habitat, or the player's current position, and
        /// requests a path to it; the result arrives through OnPathFound.
        /// </summary>
        protected virtual void UpdateTargetPoint(bool targetIsPlayer = false)
        {
            if (!targetIsPlayer)
            {
                TargetPoint = Habitat.GetValidPointInside();
            }else
            {
                TargetPoint = Player.CachedTransform.position;
            }
            FindWayToCurrentTarget();
        }

        protected void FindWayToCurrentTarget()
        {
            Pathfinder.Target = TargetPoint;
            Pathfinder.Start = CachedTransform.position;
            Pathfinder.FindPathToTarget();
        }

        /// <summary>
        /// Needs a non-empty CurrentPathPositions. Sets the waypoint and restarts the turn from the
        /// current rotation to face it, which CalculateMovement then interpolates.
        /// </summary>
        protected virtual void UpdateWayPoint()
        {
            TargetWaypointPos = (Vector3)CurrentPathPositions[0];

            MoveDirection = (TargetWaypointPos - CurrentPoint).normalized;
            FromRotation = transform.localRotation;
            ToRotation = Quaternion.LookRotation(MoveDirection);
            RotationTime = 0f;
        }

        /// <summary>
        /// A waypoint counts as reached within 1 unit (squared distance below 1).
        /// </summary>
        private bool IsAtNextPosition()
        {
            return (CachedTransform.position - TargetWaypointPos).sqrMagnitude < 1f;
        }

        /// <summary>
        /// A complete path starts movement; a reported success with no usable path retries toward a
        /// new habitat point, even when the player was the target; failure calms the animal and
        /// idles it for 2 seconds.
        /// </summary>
        private void OnPathFound(bool found)
        {
            if (found)
            {
                if (Pathfinder.FinishedPathfinding && Pathfinder.FirstNode != null)
                {
                    Pathfinder.Reset();
                    CurrentPathPositions = Pathfinder.PostProcessNodeList(Pathfinder.FirstNode);
   

                    UpdateWayPoint();
                    // NeedMove is set only after the first waypoint is ready, so CalculateMovement
                    // starts with a valid waypoint.
                    NeedMove = true;
                }
                else
                {
                    UpdateTargetPoint();
                }
            }
            else
            {
                FearAmount = 0f;
                CurrentIdleTime = 2f;
                SetAnimationState("Idle");
                CurrentState = AnimalState.Idle;
            }
        }

        /// <summary>
        /// Resets every trigger in AnimationStates before setting the new one, so only one
        /// transition is pending. The code is the index in AnimationStates, or -1 for a name not in
        /// it.
        /// </summary>
        protected void SetAnimationState(string animState)
        {
            foreach (var state in AnimationStates)
            {
                AnimatorContr.ResetTrigger(state);
            }
            AnimatorContr.SetTrigger(animState);
            CurrentAnimCode = AnimationStates.IndexOf(animState);

            if (GameManager.MainMultiplayerController.IsOnline())
            {
                GameManager.MainMultiplayerController.SendAnimalAnimationUpdate(CurrentAnimCode, GlobalId);
            }
        }

        /// <summary>
        /// Эта функция выполняется на клиентах, устройства которых получают данные о состоянии Animal'a с сервера, то есть в режиме Online
        /// </summary>
        public void SetPositionManually(Vector3 position, Vector3 rotation)
        {
            // Only stored here; Update writes it to the transform each frame while
            // IsServerControlled. The rotation arrives as Euler angles in degrees, the same form
            // SendAnimalUpdate sends.
            PositionToSet = position;
            RotationToSet = Quaternion.Euler(rotation);
        }

        /// <summary>
        /// Эта функция выполняется на клиентах, устройства которых получают данные о состоянии Animal'a с сервера, то есть в режиме Online
        /// </summary>
        public void SetAnimationManually(int animationCode)
        {
            // Read by Update, which plays AnimationStates[code] once when it differs from
            // CurrentAnimCode, so the code must be a valid index into that list.
            NeededAnimCode = animationCode;
        }

        public void DestroyObject()
        {
            // Destroys the whole animal GameObject, not just this component.
            Destroy(gameObject);
        }
    }
}
