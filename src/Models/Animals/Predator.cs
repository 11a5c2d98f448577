/*
 * Makes an animal that attacks instead of fleeing. Its OnUpdate treats fear above AfraidFearAmount
 * as aggression: it paths toward the player beyond 4 units, runs straight at them within 4, and
 * calls DamagePlayer within 2, where a timer deals DamagePerSec once per DamageAnimTime cycle.
 * Calm behaviour is the base idle and walk cycle, and "Attack" is added as animation code 4. Hits
 * raise fear far above the aggression threshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.Animals
{
    public class Predator : Animal
    {
        public float DamagePerSec;
        public float DamageAnimTime;
        public string AttackSound;

        /// <summary>
        /// Counts down to the next damage tick; it starts at 0, so the first attack frame deals
        /// damage at once.
        /// </summary>
        private float _damageTimer;
        /// <summary>
        /// True while an attack cycle runs, which keeps OnUpdate in the attack branch even if the
        /// player steps beyond 2 units.
        /// </summary>
        private bool _attackInProgress;
        private float _currentDistanceToAttack;
        private float _defaultDistanceToAttack = 400.0f;
        /// <summary>
        /// Last opponent within 10 units found in this frame's scan, with its squared distance;
        /// null when none is that close.
        /// </summary>
        private OpponentViewController _opponentTarget;
        private float _sqrDistanceToOpponent;

        protected override void OnInit()
        {
            AnimationStates = new List<string>()
            {
                "Idle",
                "Walk",
                "Run",
                "Death",
                "Attack"
            };

            SetAnimationState("Idle");
            CurrentIdleTime = 7.0f;
            CurrentState = AnimalState.Idle;

            FearAmount = 0.0f;
            AfraidFearAmount = 1.0f;
            MaxFearAmount = 2.0f;

            _currentDistanceToAttack = _defaultDistanceToAttack;
        }

        /// <summary>
        /// Replaces the base state machine while reusing the base pathing, movement and distance
        /// bookkeeping.
        /// </summary>
        protected override void OnUpdate()
        {
            UpdateSqrDistanceToPlayer();
            bool closeOpponentExist = false;
            bool closeOpponentActionExist = false;
            foreach (var opponentKvp in SqrDistanceToPlayers)
            {
                if (opponentKvp.Key != null && opponentKvp.Value < 2500f)
                {
                    closeOpponentExist = true;
                }
                if (opponentKvp.Key != null && opponentKvp.Value < 100f)
                {
                    // With several opponents within 10 units, the last one enumerated is kept.
                    _opponentTarget = opponentKvp.Key;
                    _sqrDistanceToOpponent = opponentKvp.Value;
                    closeOpponentActionExist = true;
                }
            }
            if (!closeOpponentActionExist)
            {
                _opponentTarget = null;
            }
            if (SqrDistanceToPlayer > 10000.0f && !closeOpponentExist)
                return;

            if (!Player.IsDead && SqrDistanceToPlayer < 8.0f * 8.0f) // 8.0 magic num
                Player.UpdateNearAnimal(SqrDistanceToPlayer, this);

            if (Player == null)
            {
                UnityEngine.Debug.LogWarning("_player not defined");
                transform.localPosition = Vector3.zero;
                return;
            } 

            // Fear grows while the living player is within 15 units or an opponent within 10, and
            // decays only beyond 20 units; between 15 and 20 it holds, so the predator stays as
            // aggressive as it was.
            if((!Player.IsDead && Player.PlayerStatsManager.Health.CurrentValue > 0f && SqrDistanceToPlayer < 15.0f * 15.0f)
                || closeOpponentActionExist)
            {
                if (FearAmount < MaxFearAmount)
                {
                    FearAmount += Time.deltaTime;
                }
            }
            else if (SqrDistanceToPlayer > 20.0f * 20.0f && FearAmount > 0)
            {
                FearAmount -= Time.deltaTime;
            }

            // Aggression needs the player alive; a dead player sends the predator back to calm
            // behaviour.
            bool isAggressive = FearAmount > AfraidFearAmount && !Player.IsDead;
            if (isAggressive)
            {
                if (SqrDistanceToPlayer > 2.0f * 2.0f && !_attackInProgress) // 2.0 magic num, need to run away
                {
                    // Starting a run targets the player's position rather than a habitat point.
                    if (CurrentState != AnimalState.Run)
                    {
                        UpdateTargetPoint(true);
                        CurrentState = AnimalState.Run;

                        MoveSpeed = RunSpeed;
                        SetAnimationState("Run");
                    }

                    if ((TargetPoint - CurrentPoint).sqrMagnitude < 3.0f * 3.0f && SqrDistanceToPlayer > 5.0f * 5.0f) // reupdate target point if predator ran away
                    {
                        UpdateTargetPoint(true);
                    }

                    // Example: at 10 units it follows a path; at 3 units it runs straight at the
                    // player; when the player gets back beyond 4 units, ChasedPlayer forces a
                    // fresh path from the new position.
                    if (SqrDistanceToPlayer > 4.0f * 4.0f) // 4.0 magic num
                    {
                        if (ChasedPlayer)
                        {
                            ChasedPlayer = false;
                            UpdateTargetPoint(true);
                        }

                        CalculateMovement();
                    }
                    else // chase
                    {
                        ChasedPlayer = true;
                        CalculateMovement(true);
                    }
                }
                else // Attack
                {
                    // Reached within 2 units or while an attack cycle is still running.
                    DamagePlayer();
                }
            }
            else
            {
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
                else if (CurrentState == AnimalState.Walk)
                {
                    if ((TargetPoint - CurrentPoint).sqrMagnitude < 25.0f) // have reached the target point
                    {
                        CurrentIdleTime = 7.0f;
                        SetAnimationState("Idle");
                        CurrentState = AnimalState.Idle;
                        return;
                    }
                }
                else if (CurrentState == AnimalState.Run || CurrentState == AnimalState.Attack)
                {
                    _attackInProgress = false;
                    CurrentIdleTime = 7.0f;
                    SetAnimationState("Idle");
                    CurrentState = AnimalState.Idle;
                    return;
                }

                // While calm only walking follows a path; idle frames count down above.
                if (CurrentState == AnimalState.Walk)
                {
                    CalculateMovement();
                }
            }
        }

        /// <summary>
        /// Increase current distance to attack and call parent method.
        /// </summary>
        /// <param name="weapon">Using weapon.</param>
        /// <param name="isGun">Whether the using weapon is a gun.</param>
        public override void Hit(ItemBase weapon, bool isGun = false)
        {
            base.Hit(weapon, isGun);
            FearAmount += 10.0f;
            _currentDistanceToAttack = 20000f;
        }

        /// <summary>
        /// Predators drop more Cloth and AnimalFat: 1 to 2 Meat, 8 to 11 Cloth and 4 to 9
        /// AnimalFat, upper bounds excluded.
        /// </summary>
        protected override void SetDeadReward(Collider colliderObj)
        {
            var box = colliderObj.gameObject.AddComponent<InventoryBox>();
            box.MaxSlots = 8;
            box.InitialItems = new System.Collections.Generic.Dictionary<string, int>();
            box.InitialItems["Meat"] = UnityEngine.Random.Range(1, 3);
            box.InitialItems["Cloth"] = UnityEngine.Random.Range(8, 12);
            box.InitialItems["AnimalFat"] = UnityEngine.Random.Range(4, 10);
            box.Name = AnimalName;
            box.Init(Player.GameManager);
            box.Undestroyable = true;
        }

        /// <summary>
        /// Keeps the predator facing the player and applies only gravity, so it stands in place
        /// while attacking.
        /// </summary>
        private void DamagePlayer()
        {
            float deltaTime = Time.deltaTime;
            Vector3 moveDir = (Player.CachedTransform.position - CachedTransform.position).normalized;
            CachedTransform.localRotation = Quaternion.LookRotation(moveDir);

            if (!CharController.isGrounded)
            {
                CharController.Move(new Vector3(0, -9.8f * deltaTime, 0));
            }

            if (CurrentState != AnimalState.Attack)
            {
                CurrentState = AnimalState.Attack;

                SetAnimationState("Attack");
                _attackInProgress = true;
            }
            // Right after a damage tick the flag is false and the timer is full, so this check
            // stays false on the next call and turns true once the timer has run down by more than
            // 0.005 s; in that short window OnUpdate can leave the attack if the player is beyond
            // 2 units.
            if (_damageTimer < DamageAnimTime - 0.005f) // attack at next animation
            {
                _attackInProgress = true; // play animation
            }
            _damageTimer -= deltaTime;

            // Each DamageAnimTime seconds the timer refills, the attack sound plays, and the
            // player can take a single DamagePerSec amount when within 4 units (16 squared).
            if (_damageTimer <= 0.0f)
            {
                _damageTimer = DamageAnimTime;

                if (!string.IsNullOrEmpty(AttackSound))
                {
                    GameManager.SoundManager.PlaySound(AttackSound, null);
                }

                if(_opponentTarget != null && _sqrDistanceToOpponent < 16f) { }
                else if (SqrDistanceToPlayer < 16f) // 4.0 magic num
                {
                    Player.MakeDamage(DamagePerSec);
                }
                _attackInProgress = false; // play animation
            }
        }
    }
}
