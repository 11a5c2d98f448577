/*
 * Routes the player's primary attack to the behaviour that fits the item in the active quickslot,
 * and builds the in-hand model when an item is equipped. Initialize must run first, because every
 * later call reads the cached hand animators, the fishing rod and the shared player view
 * controller. AttackByWeapon picks a bare-hand strike, bow, fishing rod, pistol, rifle or melee
 * path. Firearms resolve their hit at once with a raycast from the camera centre. Melee subscribes
 * OnMeleeAttack to the new action's attack-time event, so that hit is resolved later, and hits on
 * destructibles, animals and resource spawners then wear down the active item through
 * ChangeDurability.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Weapon;
using UnityEngine;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World.Underwater;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// A scene component: the three hand objects are assigned in the inspector, while the
    /// animators, fishing rod and player link are filled in by Initialize.
    /// </summary>
    public class PlayerAttackController : MonoBehaviour
    {
        /// <summary>
        /// In InstantiateWeapon the rifle, pistol and melee branches each activate one of these
        /// hand rigs and deactivate the other two; the bow and fishing rod branches leave them as
        /// they are.
        /// </summary>
        public GameObject HandsWithMelee;
        public GameObject HandsWithRifle;
        public GameObject HandsWithPistol;
        /// <summary>
        /// Public, but Initialize overwrites it with the component found on the player's fishing
        /// rod placer.
        /// </summary>
        public FishingRodController FishingRod;

        /// <summary>
        /// Arguments are the weapon, its loaded rounds and the inventory ammo count. Non-firearm
        /// paths send (null, 0, -1), and firing sends -1 as the inventory count because that count
        /// is not recomputed there.
        /// </summary>
        public Action<WeaponItem, int, int> OnAmmoChange;

        /// <summary>
        /// Cached in Initialize; the Set*Animation methods throw NullReferenceException if they are
        /// called before it.
        /// </summary>
        private Animator _handsWithMeleeAnimator;
        private Animator _handsWithRifleAnimator;
        private Animator _handsWithPistolAnimator;

        /// <summary>
        /// The player view controller is the shared state for every method here: quickslots,
        /// inventory, current weapon objects, sounds, stats and the current action.
        /// </summary>
        private PlayerViewController _pvc;

        /// <summary>
        /// Binds the controller to the player and caches the hand animators.
        /// </summary>
        /// <param name="pvc">Player view controller.</param>
        public void Initialize(PlayerViewController pvc)
        {
            _pvc = pvc;
            _handsWithMeleeAnimator = HandsWithMelee.GetComponent<Animator>();
            _handsWithRifleAnimator = HandsWithRifle.GetComponent<Animator>();
            _handsWithPistolAnimator = HandsWithPistol.GetComponent<Animator>();
            // The fishing rod is looked up from the placer instead of using the inspector value,
            // and it is initialized with the game manager before any Pull or Activate call.
            FishingRod = _pvc.FishingRodPlacer.GetComponent<FishingRodController>();
            FishingRod.Initialize(_pvc.GameManager);
        }

        /// <summary>
        /// Check if player has weapon in hand and call attack
        /// </summary>
        /// <returns></returns>
        public bool AttackByWeapon()
        {
            // if no equipment in hands (hand attack)
            if (_pvc.Interface.QuickslotsPanel.ActiveSlot == null || _pvc.Interface.QuickslotsPanel.ActiveSlot.Item == null)
            {
                // if we're making a construction
                if (_pvc.ConstructionTemplate != null)
                {
                    // A bare-hand attack cancels construction placement: the template object is
                    // destroyed, its helper buttons are hidden and the reference is cleared so
                    // later code does not see a pending construction.
                    Destroy(_pvc.ConstructionTemplate.gameObject);
                    _pvc.Interface.MainHud.EnableConstructionHelpButtons(false);
                    _pvc.ConstructionTemplate = null;
                }

                SetHandsWithMeleeAnimation("Attack1");
                // Replaces whatever action was current. Init is called only after assignment, so
                // the action is already visible through CurrentPlayerAction when it initializes.
                _pvc.CurrentPlayerAction = new Controllers.PlayerActions.HandAttack();
                _pvc.CurrentPlayerAction.Init();
                return true;
            }

            // From here on the active slot and its item are known to be non-null.
            ItemHolder item = _pvc.Interface.QuickslotsPanel.ActiveSlot.Item;

            // The bow is matched by item name, and this test comes before any category check, so
            // an item named "Bow" always takes this path.
            if (item.Item.Name == "Bow")
            {
                BowAttack();
                // This runs after BowAttack, so it overrides the Idle that BowAttack sets when an
                // arrow is loosed. The type ends as BowAttack whether or not a shot happened.
                _pvc.CurrentAnimationType = PlayerAnimationType.BowAttack;
                return true;
            }
			
			if (item.Item.WeaponCategory == WeaponCategory.FishingRod)
            {
                // The fishing rod path only calls Pull and leaves CurrentAnimationType unchanged.
                FishingRod.Pull();
                return true;
            }

            if (item.Item.WeaponCategory == WeaponCategory.Pistol)
            {
                // Pistol and rifle share FireWeaponAttack and differ only in the weapon object
                // passed. Both record ColtAttack as the animation type.
                FireWeaponAttack(item, _pvc.CurrentPistolWeapon);
                _pvc.CurrentAnimationType = PlayerAnimationType.ColtAttack;
                return true;
            }

            if (item.Item.WeaponCategory == WeaponCategory.Rifle)
            {
                FireWeaponAttack(item, _pvc.CurrentRifleWeapon);
                _pvc.CurrentAnimationType = PlayerAnimationType.ColtAttack;
                return true;
            }

            // Reached for any item not matched above, including tools.
            SetHandsWithMeleeAnimation("Attack2");
            _pvc.CurrentPlayerAction = new Controllers.PlayerActions.MeleeAttack();
            _pvc.CurrentPlayerAction.Init();

            (_pvc.CurrentPlayerAction as Controllers.PlayerActions.MeleeAttack).OnAttackTime += OnMeleeAttack;
            _pvc.CurrentAnimationType = PlayerAnimationType.MeleeAttack;
            // Only this melee path returns false; every other branch, including the bare-hand
            // strike, returns true.
            return false;
        }

		/// <summary>
		/// Shows animation for melee weapon.
		/// </summary>
		/// <param name="animName">Animation name.</param>
        public void SetHandsWithMeleeAnimation(string animName)
        {
            // Unity triggers stay set until a transition consumes them, so every known trigger is
            // cleared first; otherwise an older unconsumed trigger could fire right after the
            // requested one.
            _handsWithMeleeAnimator.ResetTrigger("Idle");
            _handsWithMeleeAnimator.ResetTrigger("Attack1");
            _handsWithMeleeAnimator.ResetTrigger("Attack2");
            _handsWithMeleeAnimator.ResetTrigger("Attack3");
            _handsWithMeleeAnimator.ResetTrigger("Out");
            _handsWithMeleeAnimator.ResetTrigger("In");
            _handsWithMeleeAnimator.SetTrigger(animName);
        }

		/// <summary>
		/// Shows animation for rifle weapon.
		/// </summary>
		/// <param name="animName">Animation name.</param>
        public void SetHandsWithRifleAnimation(string animName)
        {
            // Same clearing as the melee version, over the rifle controller's trigger set, which
            // adds ShotSingle, ShotBurst, Reload and Run.
            _handsWithRifleAnimator.ResetTrigger("Idle");
            _handsWithRifleAnimator.ResetTrigger("ShotSingle");
            _handsWithRifleAnimator.ResetTrigger("ShotBurst");
            _handsWithRifleAnimator.ResetTrigger("Reload");
            _handsWithRifleAnimator.ResetTrigger("Out");
            _handsWithRifleAnimator.ResetTrigger("Run");
            _handsWithRifleAnimator.ResetTrigger("In");
            _handsWithRifleAnimator.SetTrigger(animName);
        }

		/// <summary>
		/// Shows animation for pistol weapon.
		/// </summary>
		/// <param name="animName">Animation name.</param>
        public void SetHandsWithPistolAnimation(string animName)
        {
            // Unlike the melee and rifle versions, In and Out are not cleared here; only Idle,
            // ShotSingle, Reload and Run are reset before the new trigger.
            _handsWithPistolAnimator.ResetTrigger("Idle");
            _handsWithPistolAnimator.ResetTrigger("ShotSingle");
            _handsWithPistolAnimator.ResetTrigger("Reload");
            _handsWithPistolAnimator.ResetTrigger("Run");
			
            _handsWithPistolAnimator.SetTrigger(animName);
        }

		/// <summary>
		/// Setups player's bow attack.
		/// </summary>
        private void BowAttack()
        {
            // While AttackPlayed is set, further calls do nothing. This method only sets the flag
            // and never clears it.
            if (!_pvc.AttackPlayed)
            {
                // With no arrows in the inventory the attack silently does nothing: no sound, no
                // flag and no achievement.
                if (_pvc.Inventory.GetAmountResourceByType(typeof (Arrow)) == 0)
                    return;

                _pvc.GameManager.SoundManager.PlaySound("bowstring");
                _pvc.AttackPlayed = true;
                // CurrentMeleeWeapon holds the bow instance created by InstantiateWeapon's bow
                // branch, which carries the BowController.
                var bc = _pvc.CurrentMeleeWeapon.GetComponent<BowController>();
                bc.Attack();
                _pvc.BowPlacerAnimation.Play();
                // Adds one Bowman achievement step per loosed arrow.
                _pvc.GameManager.Achievements.IncrementAchievement(AchievementType.Bowman, 1);
                _pvc.CurrentAnimationType = PlayerAnimationType.Idle;
            }
        }

        /// <summary>
        /// Attack with firearm weapons
        /// </summary>
        /// <param name="weaponItemHolder">Weapon item holder (to pull 1 ammo after attack)</param>
        /// <param name="weaponObj">GameObject to play attack animation</param>
        private void FireWeaponAttack(ItemHolder weaponItemHolder, GameObject weaponObj)
        {
            // The item is cast to WeaponItem; its DrySound, ShotSound, ShootRange and AmmoItem
            // drive the rest of the method.
            var weapon = weaponItemHolder.Item as WeaponItem;
            int charged = weaponItemHolder.AmmoAmount;
            // An empty weapon only plays its dry sound. The ammo count, the OnAmmoChange callback
            // and the raycast are all skipped.
            if (charged == 0)
            {
                // if weapon isn't reloaded play weapon's dry sound
                _pvc.GameManager.SoundManager.PlaySound(weapon.DrySound);
            }
            else
            {
                // The hand contact point is switched off for the duration of the shot and switched
                // back on at the end.
                _pvc.HandWeaponContactPoint.gameObject.SetActive(false);
                // fire
                _pvc.GameManager.SoundManager.PlaySound(weapon.ShotSound);
                var camera =
                    _pvc.GetComponentInChildren<PlayerHeadObject>().gameObject.GetComponent<Camera>();
                // Viewport (0.5, 0.5) is the screen centre, so the shot follows the player head
                // camera's forward direction, limited to the weapon's ShootRange.
                var ray = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, weapon.ShootRange))
                {
                    var animalObject = hit.collider.gameObject.GetComponent<AnimalColliderLink>();
                    if (animalObject != null)
                    {
                        // Firearm hits pass the ammo item and true; melee hits on animals pass the
                        // held item and false.
                        animalObject.Animal.Hit(weapon.AmmoItem, true);
                    }
                    else
                    {
                        // For any hit without an animal link, a bullet-hit effect is shown at the
                        // impact point, whether or not a fish was struck. Animal hits get no such
                        // effect.
                        var fish = hit.collider.gameObject.GetComponent<FishController>();
                        if (fish != null)
                        {
                            fish.Hit(weapon.AmmoItem);
                        }
                        _pvc.BulletHitController.ShowBulletHit(hit.point);
                    }
                }

                // The weapon's own category picks the gun animation: RifleAttack for rifles and
                // Attack for pistols, both played on the object passed in.
                if (weapon.WeaponCategory == WeaponCategory.Rifle)
                    weaponObj.GetComponent<GunController>().RifleAttack(_pvc);

                if (weapon.WeaponCategory == WeaponCategory.Pistol)
                    weaponObj.GetComponent<GunController>().Attack(_pvc);

                // Exactly one round is used per shot, hit or miss. For example, 5 loaded becomes 4
                // and listeners receive (weapon, 4, -1).
                weaponItemHolder.AmmoAmount--;
                if (OnAmmoChange != null)
                    OnAmmoChange(weapon, weaponItemHolder.AmmoAmount, -1);

                _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
            }
        }
        

        /// <summary>
        /// Calls every time melee attack
        /// </summary>
        private void OnMeleeAttack()
        {
            // A melee swing resets any listener's ammo display to the empty (null, 0, -1) state.
            if (OnAmmoChange != null)
                OnAmmoChange (null, 0, -1);

            _pvc.CurrentAnimationType = PlayerAnimationType.Idle;
            // The contact point stays off unless something below is actually struck.
            _pvc.HandWeaponContactPoint.gameObject.SetActive(false);

            // The active slot is read again at attack time. Empty hands, or items with no
            // DamagePoints, end the swing with no effect.
            if (_pvc.Interface.QuickslotsPanel.ActiveSlot != null && 
                _pvc.Interface.QuickslotsPanel.ActiveSlot.Item != null &&
                _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints > 0)
            {
                var camera =
                    _pvc.GetComponentInChildren<PlayerHeadObject>().gameObject.GetComponent<Camera>();
                var ray = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                // The raycast reaches 5 units, but the squared-distance test below accepts hits
                // closer than about 2.83 units (the square root of 8.01). A hit at 2.5 units gives
                // 6.25 and counts; one at 3 units gives 9 and falls through to the resource
                // spawner check.
                if (Physics.Raycast(ray, out hit, 5))
                {
                    float dist = (camera.gameObject.transform.position - hit.point).sqrMagnitude;
                    if (hit.collider != null && dist < 8.01f)
                    {
                        _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
                        var hittedObject = hit.collider.gameObject;

                        // Fish are checked first and return immediately, without durability loss
                        // or stat gains.
                        FishController hittedFish = hittedObject.GetComponent<FishController>();
                        if (hittedFish != null)
                        {
                            hittedFish.Hit(_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item);
                            return;
                        }
                        
                        IDestructibleThing destructibleThing;
                        // A DestructibleObjReference redirects the hit from a child collider to
                        // the owning destructible object; otherwise the hit object itself is
                        // searched.
                        DestructibleObjReference destructibleObjReference = hittedObject.GetComponent<DestructibleObjReference>();
                        if (destructibleObjReference != null)
                        {
                            destructibleThing = destructibleObjReference.DestructibleObj.GetComponent<IDestructibleThing>();
                        }
                        else
                        {
                            destructibleThing = hittedObject.GetComponent<IDestructibleThing>();
                        }

                        if (destructibleThing != null)
                        {
                            // Destructibles receive the whole item holder, not just the item as
                            // fish and animals do.
                            destructibleThing.Hit(_pvc.Interface.QuickslotsPanel.ActiveSlot.Item);
                            float restHp = destructibleThing.GetHp();
                            // The remaining strength is shown only while HP is above zero,
                            // formatted with no decimals, for example "(37/100)".
                            if (restHp > 0f)
                            {
                                _pvc.Interface.MainHud.InfoLog.ShowText(Localization.Get("item_strength") + " (" + destructibleThing.GetHp().ToString("0") + "/" + destructibleThing.GetMaxHp().ToString("0") + ")");
                            }
                            _pvc.GameManager.SoundManager.PlaySound("bullet_hit_body");
                            _pvc.WeaponInteractionPoint.Emit("sawdust");
                            // A destructible hit costs one durability point and grants 0.05
                            // Strength and 0.025 Agility.
                            ChangeDurability();
                            _pvc.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.05f);
                            _pvc.PlayerStatsManager.UpgradableStats["Agility"].AddPoints(0.025f);
                            return;
                        }
                        else if (hit.collider.transform.parent != null)
                        {
                            var animalObject = hit.collider.gameObject.GetComponent<AnimalColliderLink>();
                            if (animalObject != null)
                            {
                                animalObject.Animal.Hit(_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item, false);
                                string message = String.Format(Localization.Get("animal_wounded"), animalObject.Animal.AnimalName);
                                _pvc.Interface.MainHud.InfoLog.ShowText(message);
                                _pvc.WeaponInteractionPoint.Emit("blood");
                                _pvc.GameManager.SoundManager.PlaySound("bullet_hit_body");
                                ChangeDurability();
                                // Animal hits give twice the stat gain of other hits: 0.1 Strength
                                // and 0.05 Agility.
                                _pvc.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.1f);
                                _pvc.PlayerStatsManager.UpgradableStats["Agility"].AddPoints(0.05f);
                                return;
                            }
                        }
                    }
                }

                // Fallback for a ray that missed, landed too far away or struck nothing handled
                // above. The first nearby spawner whose collider bounds overlap the hand contact
                // point's bounds is mined, and the method then returns.
                for (var i = 0; i < _pvc.NearResourceSpawners.Count; i++)
                {
                    // A BoxCollider is preferred and a CapsuleCollider is the fallback; spawners
                    // with neither are skipped.
                    Collider col = _pvc.NearResourceSpawners[i].GetComponent<BoxCollider>();
                    if (col == null)
                    {
                        col = _pvc.NearResourceSpawners[i].GetComponent<CapsuleCollider>();
                    }
                    if (col != null)
                    {
                        if (col.bounds.Intersects(_pvc.HandWeaponContactPoint.bounds))
                        {
                            _pvc.HandWeaponContactPoint.gameObject.SetActive(true);
                            // A non-mining item gets a "wrong instrument" message, but the code
                            // after this branch still plays the sound, emits particles, costs
                            // durability and grants stats.
                            if (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item.MiningItem)
                            {
                                // The item's resource factor goes to the spawner; a null result is
                                // treated as a depleted spawner.
                                var added =
                                    _pvc.NearResourceSpawners[i].MineResource(_pvc.GameManager,
                                        _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item.GetResourceFactor);
                                if (added != null)
                                {
                                    // PlayerMined counts only positive amounts, but the message
                                    // and the inventory add run even for a zero amount.
                                    if (added.Amount > 0)
                                    {
                                        _pvc.PlayerMined += added.Amount;
                                    }
                                    string message = String.Format(Localization.Get("item_added_to_inventory"),
                                        (added.Amount + " " + Localization.Get(added.Item.LocalizedName)));
                                    _pvc.Interface.MainHud.InfoLog.ShowText(message);
                                    _pvc.Inventory.Add(added);
                                    _pvc.Interface.InventoryPanel.Refresh();
                                    // Achievements are matched by item name: Wood advances
                                    // Lumberjack and Stone advances Miner, each by the amount
                                    // gained.
                                    if (added.Item.Name == "Wood")
                                    {
                                        _pvc.GameManager.Achievements.IncrementAchievement(AchievementType.Lumberjack, added.Amount);
                                    }
                                    else if (added.Item.Name == "Stone")
                                        _pvc.GameManager.Achievements.IncrementAchievement(AchievementType.Miner, added.Amount);
                                }
                                else
                                {
                                    var resName = _pvc.NearResourceSpawners[i].GetResourceName();
                                    // Only the resource name "wood" has a localized message; other
                                    // names are inserted into a fixed English sentence.
                                    if (resName == "wood")
                                    {
                                        _pvc.Interface.MainHud.InfoLog.ShowText(Localization.Get("no_wood_left_here"));
                                    }
                                    else
                                    {
                                        _pvc.Interface.MainHud.InfoLog.ShowText("There's no " + _pvc.NearResourceSpawners[i].GetResourceName() + " left...");
                                    }
                                }
                            }
                            else
                            {
                                _pvc.Interface.MainHud.InfoLog.ShowText(Localization.Get("wrong_mining_instrument"));
                            }
                            _pvc.GameManager.SoundManager.PlaySound(_pvc.NearResourceSpawners[i].GetMiningSound());
                            _pvc.WeaponInteractionPoint.Emit("sawdust");
                            ChangeDurability();
                            _pvc.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.05f);
                            _pvc.PlayerStatsManager.UpgradableStats["Agility"].AddPoints(0.025f);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// By default one durability point is used. Items outside the Weapon and Tool categories
        /// are left untouched and their slot view is not refreshed. The caller must make sure the
        /// active slot and item are non-null.
        /// </summary>
        public void ChangeDurability(int amount = -1)
        {
            if (_pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item.Category == ItemCategory.Weapon || _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item.Category == ItemCategory.Tool)
            {
                var activeItem = _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.Item;
                activeItem.CurrentDurability += amount;
                // Breaking is tested only for exactly zero: durability 1 minus 1 breaks the item.
                // The stack loses one, the in-hand melee model is destroyed and the melee hands
                // return to Idle.
                if (activeItem.CurrentDurability == 0)
                {
                    _pvc.Interface.QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
                    Destroy(_pvc.CurrentMeleeWeapon);
                    SetHandsWithMeleeAnimation("Idle");
                    _pvc.GameManager.SoundManager.PlaySound("break_weapon");
                }
                // The slot view is refreshed whether or not the item broke, so the durability
                // display stays current.
                _pvc.Interface.QuickslotsPanel.ActiveSlot.UpdateView();
            }
        }

        /// <summary>
        /// Builds the in-hand object for the item's weapon category from the Resources path in
        /// InHandPrefab and sets up the matching hands and ammo display.
        /// </summary>
        public void InstantiateWeapon(ItemHolder itemHolder)
        {
            if (itemHolder.Item.WeaponCategory == WeaponCategory.Bow)
            {
                if (OnAmmoChange != null)
                    OnAmmoChange(null, 0, -1);
                // The bow is stored as CurrentMeleeWeapon under the bow placer, which is where
                // BowAttack later looks for its BowController.
                _pvc.CurrentMeleeWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                _pvc.CurrentMeleeWeapon.transform.parent = _pvc.BowPlacer.transform;
                _pvc.CurrentMeleeWeapon.transform.localPosition = Vector3.zero;
                _pvc.CurrentMeleeWeapon.transform.localRotation = Quaternion.identity;
                var bc = _pvc.CurrentMeleeWeapon.GetComponent<BowController>();
                bc.Item = itemHolder.Item;
                // With a bow, the generic hands animator object is hidden.
                _pvc.HandsAnimator.gameObject.SetActive(false);
            }
			else if (itemHolder.Item.WeaponCategory == WeaponCategory.FishingRod)
			{
			    if (OnAmmoChange != null)
			        OnAmmoChange(null, 0, -1);
				// The fishing rod needs no instantiation; the existing rod is switched on.
				FishingRod.Activate(true);
			}
            else if (itemHolder.Item.WeaponCategory == WeaponCategory.Rifle)
            {
                // Firearms report their loaded rounds and the matching ammo count in the
                // inventory, so the display starts filled in.
                if (OnAmmoChange != null)
                {
                    var weapon = itemHolder.Item as WeaponItem;
                    int invAmmoAmount = _pvc.Inventory.GetAmountResource(weapon.AmmoItem);
                    OnAmmoChange(weapon, itemHolder.AmmoAmount, invAmmoAmount);
                }
                _pvc.CurrentRifleWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                // Setting transform.parent keeps the world transform and recomputes local scale,
                // so the prefab's own local scale is saved first and restored after reparenting.
                var localScale = _pvc.CurrentRifleWeapon.transform.localScale;
                _pvc.CurrentRifleWeapon.transform.parent = _pvc.RifleWeaponPlacer.transform;
                _pvc.CurrentRifleWeapon.transform.localPosition = Vector3.zero;
                _pvc.CurrentRifleWeapon.transform.localRotation = Quaternion.identity;
                _pvc.CurrentRifleWeapon.transform.localScale = localScale;
                _pvc.PlayerAttackController.HandsWithMelee.SetActive(false);
                _pvc.PlayerAttackController.HandsWithPistol.SetActive(false);
                _pvc.PlayerAttackController.HandsWithRifle.SetActive(true);
                // Rifle hands start with the In trigger.
                _pvc.PlayerAttackController.SetHandsWithRifleAnimation("In");
            }
            else if (itemHolder.Item.WeaponCategory == WeaponCategory.Pistol)
            {
                if (OnAmmoChange != null)
                {
                    var weapon = itemHolder.Item as WeaponItem;
                    int invAmmoAmount = _pvc.Inventory.GetAmountResource(weapon.AmmoItem);
                    OnAmmoChange(weapon, itemHolder.AmmoAmount, invAmmoAmount);
                }
                _pvc.CurrentPistolWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                var localScale = _pvc.CurrentPistolWeapon.transform.localScale;
                _pvc.CurrentPistolWeapon.transform.parent = _pvc.PistolWeaponPlacer.transform;
                _pvc.CurrentPistolWeapon.transform.localPosition = Vector3.zero;
                _pvc.CurrentPistolWeapon.transform.localRotation = Quaternion.identity;
                _pvc.CurrentPistolWeapon.transform.localScale = localScale;
                _pvc.PlayerAttackController.HandsWithMelee.SetActive(false);
                _pvc.PlayerAttackController.HandsWithRifle.SetActive(false);
                _pvc.PlayerAttackController.HandsWithPistol.SetActive(true);
                // Pistol hands start with Idle rather than In.
                _pvc.PlayerAttackController.SetHandsWithPistolAnimation("Idle");
            }
            else
            {
                if (OnAmmoChange != null)
                    OnAmmoChange(null, 0, -1);
                // The default path for any category not matched above. The scale is saved and
                // restored around reparenting for the same reason as the firearms, and only the
                // melee hands are left active.
                _pvc.CurrentMeleeWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                var scale = _pvc.CurrentMeleeWeapon.transform.localScale;
                _pvc.CurrentMeleeWeapon.transform.parent = _pvc.MeleeWeaponPlacer.transform;
                _pvc.CurrentMeleeWeapon.transform.localPosition = Vector3.zero;
                _pvc.CurrentMeleeWeapon.transform.localRotation = Quaternion.identity;
                _pvc.CurrentMeleeWeapon.transform.localScale = scale;
                _pvc.PlayerAttackController.HandsWithMelee.SetActive(true);
                _pvc.PlayerAttackController.HandsWithRifle.SetActive(false);
                _pvc.PlayerAttackController.HandsWithPistol.SetActive(false);
                _pvc.PlayerAttackController.SetHandsWithMeleeAnimation("In");
            }
        }
    }
}
